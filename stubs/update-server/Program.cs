// Part of the stand-in for the program's update server (see serve.sh): writes the version file of
// a software's folder with the project's own VersionInformation, so the project's code computes
// its Secure value. Every other file of the folder is a package (its size and Utility.HashFile's
// MD5), and one Execute action runs the given package.
using System;
using System.Collections.Generic;
using System.IO;
using Common;
using Common.Upgrade;

namespace Talmerel.UpdateServer
{
    internal static class Program
    {
        /// <summary>
        /// The version file's name, as the program's FtpVersionChecker reads it.
        /// </summary>
        private const string VersionFileName = "VersionInfo.xml";

        private static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: UpdateServer.exe FOLDER ID VERSION EXECUTE");
                Console.Error.WriteLine("  EXECUTE: the package the Execute action runs, \"-q\" at the end to close the program");
                return 2;
            }
            string folder = args[0];
            List<VersionInformation.Package> packages = new List<VersionInformation.Package>();
            string[] files = Directory.GetFiles(folder);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                string name = Path.GetFileName(file);
                if (name != VersionFileName)
                {
                    packages.Add(new VersionInformation.Package(name, (int)new FileInfo(file).Length, Utility.HashFile(file)));
                }
            }
            VersionInformation version = new VersionInformation(int.Parse(args[1]), "Talmerel", args[2], DateTime.Now, packages.ToArray(),
                new[] { new VersionInformation.Action(VersionInformation.ActionType.Execute, args[3]) });
            version.WriteToFile(Path.Combine(folder, VersionFileName));
            Console.WriteLine("Version " + args[2] + " of software " + args[1] + ": " + packages.Count + " package(s) in " + folder);
            return 0;
        }
    }
}
