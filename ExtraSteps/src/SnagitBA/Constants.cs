/*
 * Holds the string names that the bootstrapper UI and the ExtraSteps tool share: bootstrapper
 * variable names, MSI property, feature and component names, state values, command-line keys and
 * product codes. Most constants use nameof, so each value equals its own identifier, and renaming
 * the identifier changes the string seen outside the code. ExtraSteps reads ExtraStepsState and
 * ExtraStepsInstallState when it parses its arguments. It builds the uninstall commands for
 * earlier versions from UPGRADINGPRODUCTCODE, ProductCode and the three older product codes.
 */
namespace SnagitBA
{
    // ReSharper disable InconsistentNaming
    // ReSharper disable UnusedMember.Global
    public static class Constants
    {
        /// <summary>
        /// A relative path of two folder levels, with no drive or root.
        /// </summary>
        public const string DEFAULT_INSTALL_DIRECTORY = @"ObsaDex\Snagit 2019";

        //
        // BOOTSTRAPPER APPLICATION - VISIBILITY FLAGS
        // 
        // Must be register as variables when loading bootstrapper application 

        // Main
        public const string MainPage_InstallVisible = nameof(MainPage_InstallVisible);
        /// <summary>
        /// Like the other visibility flags, the value is the identifier text itself, here
        /// "MainPage_ModifyRepairUninstallVisible".
        /// </summary>
        public const string MainPage_ModifyRepairUninstallVisible = nameof(MainPage_ModifyRepairUninstallVisible);
        public const string MainPage_ProgressVisible = nameof(MainPage_ProgressVisible);
        public const string MainPage_SnagitIsRunningVisible = nameof(MainPage_SnagitIsRunningVisible);
        public const string MainPage_ErrorVisible = nameof(MainPage_ErrorVisible);
        public const string MainPage_FinishedVisible = nameof(MainPage_FinishedVisible);

        // Install
        public const string Install_InstallPanelVisible = nameof(Install_InstallPanelVisible);
        public const string Install_OptionsPanelVisible = nameof(Install_OptionsPanelVisible);

        // Modify
        public const string ModifyRepairUninstall_MainPageVisible = nameof(ModifyRepairUninstall_MainPageVisible);
        public const string ModifyRepairUninstall_RemovePageVisible = nameof(ModifyRepairUninstall_RemovePageVisible);
        public const string ModifyRepairUninstall_ModifyPageVisible = nameof(ModifyRepairUninstall_ModifyPageVisible);

        //
        // SNAGIT MSI VARIABLES
        //

        // ReSharper disable once InconsistentNaming
        public const string INSTALLDIR = nameof(INSTALLDIR);
        /// <summary>
        /// These names are all uppercase, which Windows Installer requires for a property to be
        /// public and settable from a command line.
        /// </summary>
        public const string SOLVOFEN_START_NOW = nameof(SOLVOFEN_START_NOW);
        public const string SOLVOFEN_DESKTOP_LINK = nameof(SOLVOFEN_DESKTOP_LINK);
        public const string SOLVOFEN_START_AUTO = nameof(SOLVOFEN_START_AUTO);
        public const string SOLVOFEN_DATA_STORE = nameof(SOLVOFEN_DATA_STORE);
        public const string SOLVOFEN_TUDI_OPTIN = nameof(SOLVOFEN_TUDI_OPTIN);

        //
        // INTERNAL STATE
        //

        // The name of our setup variable that we use to track our internal state
        public const string SOLVOFEN_BOOTSTRAPPER_INTERNAL_STATE = nameof(SOLVOFEN_BOOTSTRAPPER_INTERNAL_STATE);

        // The various values we enter our state machine in
        // ReSharper disable once InconsistentNaming
        public const string InternalState_Install = "Install";
        // ReSharper disable once InconsistentNaming
        public const string InternalState_Uninstall = "Uninstall";
        // ReSharper disable once InconsistentNaming
        public const string InternalState_Modify = "Modify";
        // ReSharper disable once InconsistentNaming
        public const string InternalState_Repair = "Repair";
        // ReSharper disable once InconsistentNaming
        public const string InternalState_Cancel = "Cancel";

        //
        // SNAGIT MSI FEATURES
        //

        public const string SOLVOFEN_FEATURE_PRINTER = nameof(SOLVOFEN_FEATURE_PRINTER);
        /// <summary>
        /// Windows Installer compares feature names case-sensitively, so the exact uppercase text
        /// that nameof yields here matters.
        /// </summary>
        public const string SOLVOFEN_FEATURE_EXPLORERMENU = nameof(SOLVOFEN_FEATURE_EXPLORERMENU);
        public const string SOLVOFEN_FEATURE_WORDACCESSORY = nameof(SOLVOFEN_FEATURE_WORDACCESSORY);
        public const string SOLVOFEN_FEATURE_EXCELACCESSORY = nameof(SOLVOFEN_FEATURE_EXCELACCESSORY);
        public const string SOLVOFEN_FEATURE_POWERPOINTACCESSORY = nameof(SOLVOFEN_FEATURE_POWERPOINTACCESSORY);
        public const string SOLVOFEN_FEATURE_SCREENCASTACCESSORY = nameof(SOLVOFEN_FEATURE_SCREENCASTACCESSORY);
        public const string SOLVOFEN_FEATURE_CAMTASIASTUDIOACCESSORY = nameof(SOLVOFEN_FEATURE_CAMTASIASTUDIOACCESSORY);
        public const string SOLVOFEN_FEATURE_YOUTUBEACCESSORY = nameof(SOLVOFEN_FEATURE_YOUTUBEACCESSORY);
        public const string SOLVOFEN_FEATURE_GOOGLEDRIVEACCESSORY = nameof(SOLVOFEN_FEATURE_GOOGLEDRIVEACCESSORY);
        public const string SOLVOFEN_FEATURE_DROPBOXACCESSORY = nameof(SOLVOFEN_FEATURE_DROPBOXACCESSORY);
        public const string SOLVOFEN_FEATURE_ONEDRIVEFORBUSINESSACCESSORY = nameof(SOLVOFEN_FEATURE_ONEDRIVEFORBUSINESSACCESSORY);
        public const string SOLVOFEN_FEATURE_ONENOTEACCESSORY = nameof(SOLVOFEN_FEATURE_ONENOTEACCESSORY);
        public const string SOLVOFEN_FEATURE_RELAYACCESSORY = nameof(SOLVOFEN_FEATURE_RELAYACCESSORY);

        //
        // SNAGIT MSI COMPONENTS
        //

        public const string Images = nameof(Images);
        /// <summary>
        /// The first component names come from nameof; the ones from Accessory_Screencast onward
        /// are literals.
        /// </summary>
        public const string SnagIt_Printer_Files = nameof(SnagIt_Printer_Files);
        public const string SnagIt_Printer = nameof(SnagIt_Printer);
        public const string Explorer_Menu_Extension = nameof(Explorer_Menu_Extension);
        public const string Accessory_Word = nameof(Accessory_Word);
        public const string Accessory_Excel = nameof(Accessory_Excel);
        public const string Accessory_PowerPoint = nameof(Accessory_PowerPoint);
        /// <summary>
        /// From here on the values are literals and can differ from the identifiers. For example,
        /// Accessory_YouTube holds "Accessory_Youtube" with a lower-case t, so code must use the
        /// constant's value, never nameof of it.
        /// </summary>
        public const string Accessory_Screencast = "Accessory_Screeencast";
        public const string Accessory_CamtasiaStudio = "Accessory_CS";
        public const string Accessory_YouTube = "Accessory_Youtube";
        public const string Accessory_GoogleDrive = "Accessory_GoogleDrive";
        public const string Accessory_Dropbox = "Accessory_Dropbox";
        public const string Accessory_OneDriveForBusiness = "Accessory_OneDriveForBusiness";
        public const string Accessory_OneNote = "Accessory_OneNote";
        public const string Accessory_Relay = "Accessory_Relay";

        //
        // SNAGIT MSI UPGRADE VARIABLES
        //
        public const string UPGRADINGPRODUCTCODE = nameof(UPGRADINGPRODUCTCODE);
        /// <summary>
        /// Like UPGRADINGPRODUCTCODE above, the value is the identifier text; UPGRADINGPRODUCTCODE
        /// is the one passed as NAME=value on the older version's uninstall command line.
        /// </summary>
        public const string UPGRADE_1 = nameof(UPGRADE_1);

        //
        // SNAGIT ComponentGroups
        //

        public static readonly string[] SnagitInstallerPackageId = { "SnagitInstallerX86", "SnagitInstallerX64" };
        
        //
        // Bootstrapper variables
        // 

        // These variables are used with command line arguments
        // the value of ExtraSteps
        public const string ExtraStepsState = nameof(ExtraStepsState);

        /// <summary>
        /// Program compares this with == against the ExtraStepsState argument, so the match is
        /// case-sensitive: ExtraStepsState=Install would skip the uninstall of earlier versions and
        /// exit 0.
        /// </summary>
        public const string ExtraStepsInstallState = "install";
        /// <summary>
        /// Passing this value or the repair value makes ExtraSteps exit 0 without uninstalling
        /// anything, since only the install value triggers that work.
        /// </summary>
        public const string ExtraStepsUninstallState = "uninstall";
        public const string ExtraStepsRepairState = "repair";
        

        // 0	Success
        // 1	Found previous version but failed to uninstall

        public const string FORCE_DOTNET_ALREADY_INSTALLED = nameof(FORCE_DOTNET_ALREADY_INSTALLED);
        /// <summary>
        /// Unlike its neighbours, this is a static field, not a const, so its value is read at run
        /// time.
        /// </summary>
        public static string DotNetPackageId = "NetFx46Redist";

        public const string ProgramFiles6432Folder = nameof(ProgramFiles6432Folder);
        /// <summary>
        /// This package's own product code, sent to each older package as
        /// UPGRADINGPRODUCTCODE={...} when that package is uninstalled.
        /// </summary>
        public const string ProductCode = "{19815424-A209-4B2C-9A86-DF2A4E4B5669}";

        // 19.1.0
        public const string ProductCode19_1_0 = "{01FE8DFA-275C-432A-B272-C53F27A1CAAD}";

        // 19.0.1
        public const string ProductCode19_0_1 = "{835C3A23-F536-4725-A274-7FD339F5F20F}";

        // 19.0.0
        public const string ProductCode19_0_0 = "{3B536D64-CB61-4DEC-856C-26FBCD99A698}";
    }
    // ReSharper restore InconsistentNaming
}
