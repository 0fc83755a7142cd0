/*
 * Runs the built program as a child process in a throwaway folder that is both its working
 * directory and HOME, then checks where its .lnk files land. With no argument the links go in that
 * folder's root; with any argument they go in HOME/Desktop. Both cases also expect one same-named
 * link in a subfolder of Programs. A folder is deleted only when all of its test's assertions
 * pass.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace CreateShortcuts.Tests
{
    public class JobTests
    {
        // A new folder that is also HOME, with only HOME/Desktop in it.
        static string NewRunFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(dir, "Desktop"));
            return dir;
        }

        static int Run(string dir, params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet") { WorkingDirectory = dir };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "CreateShortcuts.dll"));
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            // Pointing HOME at dir keeps every HOME-based path the program builds inside the
            // throwaway folder.
            start.Environment["HOME"] = dir;
            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        static string[] Links(string dir)
        {
            return Directory.GetFiles(dir, "*.lnk");
        }

        // The one Start-menu link: named as the desktop link, in a subfolder of Programs/.
        static string StartMenuLink(string dir, string desktopLink)
        {
            string programs = Path.Combine(dir, "Programs");
            string link = Assert.Single(Directory.GetFiles(programs, "*.lnk", SearchOption.AllDirectories));
            Assert.Equal(Path.GetFileName(desktopLink), Path.GetFileName(link));
            // Fails if the link sits directly in Programs rather than in a subfolder.
            Assert.NotEqual(programs, Path.GetDirectoryName(link));
            return link;
        }

        [Fact]
        public void NoArgumentWritesTheLinksForAllUsers()
        {
            string dir = NewRunFolder();
            Assert.Equal(0, Run(dir));
            // The second run checks that the link is overwritten rather than duplicated, which
            // Assert.Single then enforces.
            Assert.Equal(0, Run(dir));
            string desktopLink = Assert.Single(Links(dir));
            byte[] desktopBytes = File.ReadAllBytes(desktopLink);
            // 0x4C is the first byte of the header size that Save writes.
            Assert.Equal(0x4C, desktopBytes[0]);
            // Equal bytes show that both links were built from the same settings.
            Assert.Equal(desktopBytes, File.ReadAllBytes(StartMenuLink(dir, desktopLink)));
            Assert.Empty(Links(Path.Combine(dir, "Desktop")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void AnyArgumentWritesTheLinksForTheCurrentUser()
        {
            string dir = NewRunFolder();
            Assert.Equal(0, Run(dir, "me"));
            StartMenuLink(dir, Assert.Single(Links(Path.Combine(dir, "Desktop"))));
            Assert.Empty(Links(dir));
            Directory.Delete(dir, true);
        }
    }
}
