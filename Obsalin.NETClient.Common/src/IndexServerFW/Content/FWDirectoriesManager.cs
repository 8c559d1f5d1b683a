/*
 * Keeps one lazily created manager that, once Initialize gets session options, reads the profile
 * folder path from them, derives the Checkout and Temp subfolder paths, and creates any of the
 * three folders that are missing. The path properties stay null until Initialize runs, and derived
 * classes may override how the folders are created.
 */
using System;
using System.IO;
using Obsalin.NETClient.Common.IndexServerFW.Common.Interfaces;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Common.IndexServerFW.Content
{
    public class FWDirectoriesManager : IFWDirectoriesManager
    {
        public static readonly String IX_CLIENT_PROFILES_DIRECTORY_PATH = "IX_CLIENT_PROFILES_DIRECTORY";
        
        protected static IFWDirectoriesManager instance;

        protected static string CHECKOUT_DIR_NAME = "Checkout";
        protected static string TEMP_DIR_NAME = "Temp";

        private FWDirectoriesManager() {

        }

        public static IFWDirectoriesManager Instance {
            get {
                // Built on first read; the private constructor makes this property the only way to
                // get an instance.
                if (instance == null) {
                    instance = new FWDirectoriesManager();
                }
                return instance;
            }
        }

        public string ProfileWorkingDirectory {
            get;
            protected set;
        }

        public string CheckoutDir {
            get;
            protected set;
        }

        public string TempDir {
            get; 
            protected set;
        }

        public void Initialize(IXProperties sessionOptions) {
            if (sessionOptions == null) {
                throw new ArgumentNullException("sessionOptions");
            }

            ProfileWorkingDirectory = sessionOptions[IX_CLIENT_PROFILES_DIRECTORY_PATH];
            // Both subfolder paths derive from the profile folder, e.g. a profile folder C:\p
            // gives C:\p\Checkout and C:\p\Temp.
            CheckoutDir = Path.Combine(ProfileWorkingDirectory, CHECKOUT_DIR_NAME);
            TempDir = Path.Combine(ProfileWorkingDirectory, TEMP_DIR_NAME);

            CreateDirectories();
        }

        protected virtual void CreateDirectories() {
            DirectoryInfo IXWorkingDir = new DirectoryInfo(ProfileWorkingDirectory);
            DirectoryInfo CheckoutDirectory = new DirectoryInfo(CheckoutDir);
            DirectoryInfo TempDirectory = new DirectoryInfo(TempDir);

            // The profile folder is handled first, and each Exists check means folders that are
            // already there are left alone rather than created again.
            if(!IXWorkingDir.Exists) {
                IXWorkingDir.Create();
            }

            if(!CheckoutDirectory.Exists) {
                CheckoutDirectory.Create();
            }

            if (!TempDirectory.Exists) {
                TempDirectory.Create();
            }
        }

    }
}
