/*
 * Creates two Windows shortcut (.lnk) files for one hard-coded program, one on the desktop and one
 * in a subfolder of the Start-menu Programs folder, using the Windows Script Host shell object.
 * Main turns the presence of any argument into a per-user choice. setFolders then resolves the
 * desktop and Start-menu paths into static fields, and it must run before CreateShortcut, which
 * builds every link path from those fields.
 */
using System;
using IWshRuntimeLibrary;

namespace CreateShortcuts
{
    class Program
    {
        /// <summary>
        /// Empty until setFolders runs; each link path is combined onto one of these two fields.
        /// </summary>
        static string shortcutsDir = "";
        static string desktopDir = "";

        /// <summary>
        /// The default for AllUsers is true.  Send any argument to execute for
        /// the current user only.
        /// </summary>
        static bool allUsers = true;

        static void Main(string[] args)
        {
            if (args.Length != 0)
            {
                allUsers = false;
            }
            // Must come before CreateShortcuts, or the links would be built on empty folder paths.
            setFolders();
            CreateShortcuts();
        }

        static void setFolders()
        {
            if (allUsers)
            {
                // Common folders are shared by every account on the machine.
                desktopDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
                shortcutsDir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu), "Programs");
            }
            else
            {
                desktopDir = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                shortcutsDir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.StartMenu), "Programs");
            }
        }

        static void CreateShortcuts()
        {
            CreateShortcut("MyCourts", @"C:\Program Files\Brightfield Software\MyCourts\bin\MyCourts.exe", "Run MyCourts main program.");
        }

        static void CreateShortcut(string LinkName, string TargetPath, string Description)
        {
            // The working directory is the folder holding the target, so a target of
            // C:\A\bin\app.exe gives C:\A\bin.
            string wkDir = new System.IO.FileInfo(TargetPath).DirectoryName;

            // The shell only builds a shortcut object for a path, and nothing is written to disk
            // until Save is called.
            WshShell shell = new IWshRuntimeLibrary.WshShell();
            string shortcutAddress = System.IO.Path.Combine(desktopDir,
                                                            string.Format("{0}.lnk",
                                                                          LinkName));
            // Create the shortcut
            IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(shortcutAddress);
            shortcut.TargetPath = @TargetPath;
            shortcut.WorkingDirectory = wkDir;
            shortcut.Description = Description;

            // Writes the desktop link, replacing any existing link with the same name.
            shortcut.Save();

            // The Start-menu link goes one folder deeper than the desktop one, as
            // Programs\subfolder\Name.lnk.
            shortcutAddress = System.IO.Path.Combine(shortcutsDir,
                                                                "MyCourts",
                                                                string.Format("{0}.lnk",
                                                                              LinkName));
            // Create the shortcut
            IWshRuntimeLibrary.IWshShortcut shortcut2 = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(shortcutAddress);
            shortcut2.TargetPath = @TargetPath;
            shortcut2.WorkingDirectory = wkDir;
            shortcut2.Description = Description;

            // Save places the link inside a "MyCourts" subfolder of the Start-menu Programs
            // folder; that subfolder is created first if it is not there yet.
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(shortcutAddress));
            shortcut2.Save();

        }
    }
}
