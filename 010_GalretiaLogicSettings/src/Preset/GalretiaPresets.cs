using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using AMS.Profile;
using Galretia.Errors;
using Galretia.Logic.Primitives;
using Galretia.Logic.Primitives.History;
using Galretia.Logic.Settings.Group;
using Galretia.Logic.Settings.Item;
using Galretia.Logic.TaskEngine;
using Galretia.Logic.TaskEngine.PropertyInterface;
using Galretia.Logic.Settings.SizePolicy;
using DalneRio;
using FileUtility = Galretia.Logic.Primitives.IO.FileUtility;
using PathGroup = Galretia.Logic.Primitives.IO.PathGroup;
using Log = DalneRio.Log;

namespace Galretia.Logic.Settings.Preset
{
  /// <summary>
  /// Base class for material presets (scan)
  /// </summary>
  public abstract class GalretiaPresets : HistoryBase
  {
    private const int supportedPresetVersion = 1;
    protected const string strExtension = ".xml";

    protected const string strScanSettings = "Image adjust settings";
    protected const string strOriginalSettings = "Original settings";

    protected const string strFileOriginalSettings = "Original settings";
    protected const string strScanDestinationSettings = "Destination settings";
    protected const string strFileAdjustSettings = "Image adjust settings";
    protected const string strFileDestinationSettings = "Destination settings";
    protected const string strPreferenceSettings = "Preference settings";
    protected const string strCustomSettings = "Custom settings";
    protected const string strCustomOriginalSettings = "Custom Original settings";
    protected const string strAccountSettings = "Account settings";

    #region ### Predefined presets
    public const string AutoScanPresetName = "TwainAutoScanPreset";
    #endregion

    #region ### Nested types ###

    public struct PresetSetup
    {
      public bool FileMode { get; set; }
      public PathGroup PresetPathsRoot { get; set; }
      public CTParameter<string> PresetSetting { get; set; }
      public SettingsScanner ScannerSettings { get; set; }
      public SettingsOriginal OriginalSettings { get; set; }
      public SettingsFileAdjust FileAdjustmentSettings { get; set; }
      public SettingsDestination DestinationSettings { get; set; }
      public SettingsPreferences PreferenceSettings { get; set; }
      public SettingsAccounting AccountingSettings { get; set; }
      public SettingsCustom CustomSettings { get; set; }
      public SettingsCustomOriginal CustomOriginalSettings { get; set; }
      public ScannerPropertyInterface ScannerInterface { get; set; }
      public InputOutputSizePolicy SizePolicy { get; set; }
    }

    #endregion

    #region ### reference dictionaries ###
    Dictionary<string, string> presetFilename2localizedName;
    Dictionary<string, string> localizedPreset2FileName;
    private Dictionary<string, Dictionary<int, object>> _ActivePresets = new Dictionary<string, Dictionary<int, object>>();

    /// <summary>
    /// a presetname is composet of a name and an appropriate uid, that was generated while the preset was applied. This should trigger all uis to be able to distingish between loading same preset twice
    /// This dictionary is used to determ the exactly changed ids from that uid.
    /// </summary>
    private Dictionary<string, PARAMETER_ID[]> _ChangedIdsInPresets = new Dictionary<string, PARAMETER_ID[]>();
     #endregion


    #region ### construction ###

    protected GalretiaPresets(PresetSetup setup)
    {
      Setup = setup;
      KeepTrackOfChangedIdsInPresets = true;
      UseHistory = true;

      currentPresetGuid = new CTParameter<Guid>(PARAMETER_ID.PRESET_GUID);
      presetFilename2localizedName = new Dictionary<string, string>();
      localizedPreset2FileName = new Dictionary<string, string>();

      // Register for changes in setup
      Setup.PresetPathsRoot.PathsChanged += PathsChanged;
      // Any scanner parameter change resets the whole preset cache and raises
      // evNotifyPresetListChanged.
      Setup.ScannerSettings.Scanner.ParamChanged += (_, __) => PathsChanged();

      // Reset current content and signal change
      PathsChanged();
    }
    #endregion

    #region ### properties ###

    protected PresetSetup Setup { get; private set; }

    public bool KeepTrackOfChangedIdsInPresets { get; set; }

    #endregion

    #region ### protected methods ###
    /// <summary>
    /// Update the preset Id dictionary
    /// </summary>
    /// <param name="presetIdValueDict"></param>
    /// <param name="id"></param>
    /// <param name="val"></param>
    protected void UpdatePresetIdValueDict(ref Dictionary<int, object> presetIdValueDict, PARAMETER_ID id, object val)
    {
      if (!presetIdValueDict.ContainsKey((int)id))
        presetIdValueDict.Add((int)id, val);
    }

    protected string Presetname2FileName(string lname)
    {
      if (localizedPreset2FileName.ContainsKey(lname))
        return localizedPreset2FileName[lname];
      return null;
    }

    protected bool IsCustomUserPreset(string presetname)
    {
      return PresetsCustomUser.Contains(presetname);
    }

    protected bool IsCustomAdminPreset(string presetname)
    {
      return PresetsCustomAdmin.Contains(presetname);
    }

    protected bool IsPredefinedPreset(string presetname)
    {
      return PresetsPredefined.Contains(presetname);
    }

    /// <summary>
    /// Request if a preset is user/admin accessible
    /// </summary>
    /// <param name="presetname"></param>
    /// <returns></returns>
    public bool IsDeletable(string presetname)
    {
      return (IsCustomUserPreset(presetname) || (SystemUser.HasAdminRights && IsCustomAdminPreset(presetname)));
    }

    public bool HasNonDeletable(string presetname)
    {
      return (IsPredefinedPreset(presetname) || (!SystemUser.HasAdminRights && IsCustomAdminPreset(presetname)));
    }
    #endregion


    #region ###### Folder handling ##########################

    /// <summary>
    /// Find the folder containing the material preset files
    /// </summary>
    protected string FindFolder(string presetname)
    {
      // Lookup order is user, then admin, then predefined. A name present in more than one list
      // resolves to the user folder first. The empty string means the name is not known.
      if (IsCustomUserPreset(presetname))
        return PresetPaths.User;
      else
        if (IsCustomAdminPreset(presetname))
         return PresetPaths.Admin;
        else
          if (IsPredefinedPreset(presetname))
            return PresetPaths.Predefined;
      return "";
    }

    /// <summary>
    /// Return the preset path structure filtered by connected hardware
    /// </summary>
    PathGroup PresetPaths
    {
      get
      {
        // This is cached until PathsChanged clears it. Any change to a scanner parameter clears it
        // too, because the constructor wires ParamChanged to PathsChanged.
        if (presetPaths == null)
        {
          string scanner = "";

          // Find sub-folder to use
          if (!Setup.FileMode)
          {
            // The sub-folder name is built from the scanner's capabilities. For example, a colour
            // CCD device with AllowBwa2012 gives "CCD-2012", and a mono classic device gives
            // "Classic-BW". In file mode the name stays empty, so the root Predefined folder is
            // used. The user and admin paths are never filtered.
            scanner = Setup.ScannerInterface.AllowBwa2012 ? "2012" : "Classic";
            if (Setup.ScannerInterface.AllowBwa2012)
              scanner = (Setup.ScannerInterface.CameraTechnology == CameraTechnologyType.CCD ? "CCD-" : "CIS-") + scanner;
            if (!Setup.ScannerInterface.CanColor)
              scanner += "-BW";
          }
          presetPaths = PathGroup.Create(
            Path.Combine(new[] { Setup.PresetPathsRoot.User }),
            Path.Combine(new[] { Setup.PresetPathsRoot.Admin }),
            Path.Combine(Setup.PresetPathsRoot.Predefined, scanner)
            );
        }
        return presetPaths;
      }
    }
    PathGroup presetPaths;

    /// <summary>
    /// Handler for path changed wil reset the state of the preset object
    /// </summary>
    private void PathsChanged()
    {
      presetPaths = null;
      ResetPresets();
      OnPresetListChanged();
    }

    /// <summary>
    /// Reset all preset object lists and caches
    /// </summary>
    public void ResetPresets()
    {
      presetsCustomUser = null;
      presetsCustomAdmin = null;
      presetsPredefined = null;
      presetsAll = null;
      presetFilename2localizedName.Clear();
      localizedPreset2FileName.Clear();
    }

    #endregion

    #region ###### Preset handling ##########################

    /// <summary>
    /// Returns all custom/user presets
    /// </summary>
    public ReadOnlyCollection<string> PresetsCustomUser
    {
      get
      {
        if (presetsCustomUser == null)
        {
          presetsCustomUser = GetPresets(PresetPaths.User);
        }
        return presetsCustomUser;
      }
    }
    ReadOnlyCollection<string> presetsCustomUser;

    /// <summary>
    /// Returns all custom/oem presets
    /// </summary>
    public ReadOnlyCollection<string> PresetsCustomAdmin
    {
      get
      {
        if (presetsCustomAdmin == null)
        {
          presetsCustomAdmin = GetPresets(PresetPaths.Admin);
        }
        return presetsCustomAdmin;
      }
    }
    ReadOnlyCollection<string> presetsCustomAdmin;

    /// <summary>
    /// Returns all standard presets
    /// </summary>
    public ReadOnlyCollection<string> PresetsPredefined
    {
      get
      {
        if (presetsPredefined == null)
        {
          presetsPredefined = GetPresets(PresetPaths.Predefined);
        }
        return presetsPredefined;
      }
    }
    ReadOnlyCollection<string> presetsPredefined;

    /// <summary>
    /// Returns all presets
    /// </summary>
    public ReadOnlyCollection<string> PresetsAll
    {
      get
      {
        if (presetsAll == null)
        {
          // Union removes duplicates. A name that exists in several folders appears once, in the
          // position of its first occurrence in user, then admin, then predefined order.
          presetsAll = PresetsCustomUser.Union(PresetsCustomAdmin).Union(PresetsPredefined).ToReadOnlyCollection();
        }
        return presetsAll;
      }
    }
    ReadOnlyCollection<string> presetsAll;

    public bool Exists(string currentPreset)
    {
      // This compares only against names already cached by GetPresets or CreatePreset, ignoring
      // case. A file that has not been listed yet does not count as existing.
      return presetFilename2localizedName.Values.Any(x => x.Equals(currentPreset, StringComparison.OrdinalIgnoreCase));
    }

    public ReadOnlyCollection<string> SortPresets(IEnumerable<string> unsortedPresets)
    {
      List<string> sorted = new List<string>();
      Dictionary<string, int> sortOrder = new Dictionary<string, int>();

      foreach (var element in unsortedPresets)
      {
        string prefolder = FindFolder(element);
        if (string.IsNullOrEmpty(prefolder))
        {
          Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Unable to find preset ({0})", element));
          continue;
        }
        string prefile = Path.Combine(prefolder, Presetname2FileName(element) + strExtension);
        Xml profile = new Xml(prefile);
        sortOrder[element] = profile.GetValue("Preset Info", "Sorting Order", 0);
        sorted.Add(element);
      }
      // Sorts by the "Sorting Order" value read from each file, with 0 when absent. OrderBy is
      // stable, so presets with equal order keep their input order. Presets whose folder could not
      // be found were skipped above and are not in the result.
      return new ReadOnlyCollection<string>(sorted.OrderBy(x => sortOrder[x]).ToList());
    }

    public string GetLocalizedNameForPredefinedPreset(string standardPresetName)
    {
      string predefFolder = PresetPaths.Predefined;
      DirectoryInfo presetDir = new DirectoryInfo(predefFolder);
      // A predefined folder that is not installed holds no presets, as in GetPresets.
      if (!presetDir.Exists)
        return string.Empty;

      foreach (FileInfo fi in presetDir.GetFiles("*.xml", SearchOption.TopDirectoryOnly))
      {
        Xml presFile = new Xml(fi.FullName);
        IReadOnlyProfile prof = presFile;
        using (XmlBuffer xmlBuf = ((XmlBased)presFile).Buffer())
        {
          string presName = prof.GetValue("Preset Info", "Preset Name", string.Empty);
          if (presName == standardPresetName)
            return GetLocalizedPresetName(fi.FullName, presFile);
        }
      }
      return string.Empty;
    }

    /// <summary>
    /// Return all material presets
    /// </summary>
    protected ReadOnlyCollection<string> GetPresets(string folder)
    {
      using (new LogRegion())
      {
        List<string> presets = new List<string>();
        if (string.IsNullOrEmpty(folder))
        {
          Log.WriteLine(Log.Level.Info, "Empty preset path");
          return new ReadOnlyCollection<string>(presets);
        }
        if (!Directory.Exists(folder))
        {
          Log.WriteLine(Log.Level.Warning, "Invalid preset path: " + folder);
          return new ReadOnlyCollection<string>(presets);
        }

        DirectoryInfo dir = new DirectoryInfo(folder);
        foreach (FileInfo fi in dir.GetFiles("*.xml", SearchOption.TopDirectoryOnly))
        {
          //Exlude the Indexcolor xml files in the list
          if (fi.FullName.EndsWith("xml.IndexColors.xml", StringComparison.InvariantCultureIgnoreCase))
            continue;

          // Check for cached result
          string fileName = Path.GetFileNameWithoutExtension(fi.FullName);
          // Cache hits skip validation. A file that was valid when first read stays listed until
          // ResetPresets clears the caches.
          if (presetFilename2localizedName.ContainsKey(fileName))
          {
            presets.Add(presetFilename2localizedName[fileName]);
            continue;
          }

          // Validate preset file
          if (!IsPresetValid(fi.FullName))
            continue;

          // Load preset name
          string presetName = GetLocalizedPresetName(fi.FullName);

          // If valid and not already present, add to cached list of presets
          if (presetName != null && presetName.Length > 0 && !presets.Contains(presetName) && !localizedPreset2FileName.ContainsKey(presetName))
          {
            presetFilename2localizedName.Add(fileName, presetName);
            localizedPreset2FileName.Add(presetName, fileName);
            presets.Add(presetName);
          }
        }
        return new ReadOnlyCollection<string>(presets);
      }
    }

    private static string GetLocalizedPresetName(string fileName)
    {
      Xml presFile = new Xml(fileName);
      IReadOnlyProfile prof = presFile;
      using (XmlBuffer xmlBuf = ((XmlBased)presFile).Buffer())
      {
        return GetLocalizedPresetName(fileName, prof);
      }
    }

    private static string GetLocalizedPresetName(string filename, IReadOnlyProfile prof)
    {
      // Strip any file path + extension from homedir
      filename = Path.GetFileNameWithoutExtension(filename);
      #region predefined presets
      // The auto-scan preset is matched by file name and always keeps its fixed name, regardless
      // of the UI language.
      if (AutoScanPresetName.Equals(filename, StringComparison.OrdinalIgnoreCase))
      {
        return (AutoScanPresetName);
      }
      #endregion
      // Get localized preset name
      string culture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
      // The name is looked up first for the current UI language, then language-neutral, and last
      // falls back to the file name.
      string presetName = prof.GetValue("Preset Info", "Preset Name-" + culture, "");
      // If not present, get language neutral name
      if (string.IsNullOrEmpty(presetName))
        presetName = prof.GetValue("Preset Info", "Preset Name", filename);

      // Return the name to the caller
      return presetName;
    }

    /// <summary>
    /// Apply a material preset
    /// </summary>
    public string CurrentPreset
    {
      get
      {
        return Setup.PresetSetting.Get();
      }
      set
      {
        // This flag holds back OnCurrentPresetChanged while SetPreset runs, so the event fires
        // once, after the preset is applied. If SetPreset throws, the flag stays true and later
        // notifications are suppressed.
        inSetPreset = true;
        SetPreset(value);
        inSetPreset = false;
        OnCurrentPresetChanged();
      }
    }
    bool inSetPreset;

    /// <summary>
    /// Clear the material preset name without restore settings
    /// </summary>
    public void CurrentPresetClear()
    {
      // The name is cleared with false and no history entry is made. The settings already applied
      // stay as they are.
      Setup.PresetSetting.Set(null, false);
      OnCurrentPresetChanged();
    }

    private string CurrentPresetWithGuid
    {
      get
      {
        // The Guid is appended using its default string form, so each load's key is unique. For
        // example, the name "A" gives "A" followed by the guid text.
        return Setup.PresetSetting.Get() + currentPresetGuid;
      }
    }
    CTParameter<Guid> currentPresetGuid;

    /// <summary>
    /// Apply a preset
    /// </summary>
    /// <param name="presetname"></param>
    protected void SetPreset(string presetname)
    {
      using (new LogRegion())
      {
        // Find preset category
        string folder = FindFolder(presetname);
        if (string.IsNullOrEmpty(folder))
        {
          Log.WriteLine(Log.Level.Warning, string.Format(CultureInfo.InvariantCulture, "Preset {0} not found", presetname));
          return;
        }

        // Load preset file (and include in active presets
        LoadPresetFromFile(presetname, folder, true);
      }
    }

    /// <summary>
    /// Load the specified preset file into the dictionaries (memory) and apply it to the HW
    /// </summary>
    /// <param name="presetName">preset name to load</param>
    /// <param name="folder">folder where the preset is stored</param>
    /// <param name="includeInActivePresets">flag to include (true) the preset into the active one list or not (false)</param>
    /// <returns>true if the specified preset was found and loaded/applied</returns>
    public bool LoadPresetFromFile(string presetName, string folder, bool includeInActivePresets)
    {
      string filename = Path.Combine(folder, Presetname2FileName(presetName) + strExtension);
      // The fallback to the plain preset name as a file name is used only when
      // includeInActivePresets is false. When it is true and the file is missing, the Xml profile
      // is opened on the missing path anyway.
      if (!FileUtility.FileExists(filename) && includeInActivePresets == false)
      { //when its about editing presetsettings, the original filename is taken
        filename = Path.Combine(folder, presetName + strExtension);
        if (!FileUtility.FileExists(filename))
          return false;
      }

      // Open preset file
      IProfile prof = new Xml(filename);
      IReadOnlyProfile rop = prof;
      List<HistoryAction> historyActions = new List<HistoryAction>();
      Dictionary<int, object> presetIdValueDict = new Dictionary<int, object>();
      using (XmlBuffer xmlBuf = ((XmlBased)rop).Buffer())
      {

        // Force culture to english for loading the preset because of fileformat specification for doubles and numbers
        var userCulture = Thread.CurrentThread.CurrentCulture;
        // Preset files store numbers in en-us format. If LoadPresetToHistory throws, the thread
        // culture is not set back, because there is no try/finally.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-us");

        // Build preset specific history action list
        LoadPresetToHistory(ref rop, ref historyActions, filename, ref presetIdValueDict);

        // Set back the users culture
        Thread.CurrentThread.CurrentCulture = userCulture;
      }

      // The ids are taken from the history actions, so IdsInPreset has one entry per action, which
      // can include duplicates. This runs before the preset-name action is appended, so that id is
      // never in the list.
      UpdateIdsInPreset(historyActions);

        // Any elements?
        if (historyActions.Count > 0)
        {
          // Store settings by group in active preset list if wanted
          if (includeInActivePresets == true)
          {
            // The entry is replaced, so reloading a preset stores only the values from the latest
            // load.
            if (_ActivePresets.ContainsKey(presetName))
              _ActivePresets.Remove(presetName);
            _ActivePresets.Add(presetName, presetIdValueDict);
          }

        // Prepare command revert handlers
        Guid newGuid = Guid.NewGuid();
        string oldpreset = Setup.PresetSetting.Get();
        Guid oldGuid = currentPresetGuid.Get();
        // This action is added last to the list. On do it runs after all the setting actions, so
        // listeners see the new preset name only once its settings are applied.
        CallbackBasedHistoryAction cb = new CallbackBasedHistoryAction((int)Setup.PresetSetting.ID);
        // The new guid is created once per load, so loading the same preset twice gives two
        // different CurrentPresetWithGuid keys. The change tracking in _ChangedIdsInPresets
        // therefore starts empty for each load.
        cb.DoCmdHandler += delegate
        {
          currentPresetGuid.Set(newGuid, true);
          Setup.PresetSetting.Set(presetName, true);
          return true;
        };
        // The old name and guid are captured before ExecuteCmd runs, so undo restores the preset
        // that was active before this load, even after later loads.
        cb.UndoCmdHandler += delegate
        {
          currentPresetGuid.Set(oldGuid, true);
          Setup.PresetSetting.Set(oldpreset, true);
          return true;
        };
        // Add preset reference action to histroy list
        historyActions.Add(cb);

        // Build history command to restore previous settings and include them in command
        HistoryAction[] doList = historyActions.ToArray();
        // The undo array is the same list reversed, so undo restores settings in the opposite
        // order and runs the preset-name action first. Reversing happens after doList is copied, so
        // the do-order stays unchanged.
        historyActions.Reverse();
        HistoryAction[] undoList = historyActions.ToArray();
        CompoundHistoryAction presetAction = new CompoundHistoryAction(doList, undoList, (int)PresetId);
        ExecuteCmd(presetAction);
      }
      return true;
    }

    /// <summary>
    /// Check all groups to be active or not
    /// </summary>
    /// <param name="presetname"></param>
    /// <param name="groups"></param>
    public bool CheckPresetGroups(string presetname, ref PresetGroups groups)
    {
      // Resolve preset folder
      string folder = FindFolder(presetname);
      if (string.IsNullOrEmpty(folder))
      {
        Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "ERROR: Preset '{0}' not valid", presetname));
        return false;
      }

      // Open preset file
      string filename = Path.Combine(folder, Presetname2FileName(presetname) + strExtension);
      Xml prof = new Xml(filename);
      IReadOnlyProfile rop = prof;

      // Filter all groups
      using (XmlBuffer xmlBuf = ((XmlBased)rop).Buffer())
      {
        //  get comment
        string Comment = rop.GetValue("Preset Info", "Comment", "");

        // Keep on saving the group info If no comment is saved along in the presetfile and if a comment is entered for saving
        groups.PresentComment = Comment;

        // base class behaviour is to filter the single setting groups
        if (Setup.ScannerSettings != null)
          Setup.ScannerSettings.CheckPresetGroups(ref rop, strScanSettings, ref groups, filename);

        if (Setup.FileAdjustmentSettings != null)
          Setup.FileAdjustmentSettings.CheckPresetGroups(ref rop, strScanSettings, ref groups, filename);

        if (Setup.OriginalSettings != null)
          Setup.OriginalSettings.CheckPresetGroups(ref rop, Setup.FileMode ? strFileOriginalSettings : strOriginalSettings, ref groups);

        if (Setup.DestinationSettings != null)
          Setup.DestinationSettings.CheckPresetGroups(ref rop, Setup.FileMode ? strFileDestinationSettings : strScanDestinationSettings, ref groups);
        if (Setup.AccountingSettings != null)
          Setup.AccountingSettings.CheckPresetGroups(ref rop, strAccountSettings, ref groups);
      }
      return true;
    }

    /// <summary>
    /// Flag that a Preset changed to current one
    /// </summary>
    /// <returns>
    /// true if current preset has changes
    /// </returns>
    public bool IsChangedFromCurrentPreset
    {
      get
      {
        if (CurrentPreset == null)
          return false;

        if (!_ChangedIdsInPresets.ContainsKey(CurrentPresetWithGuid))
          return false;

        // Entries are removed when their list becomes empty, so a stored non-null entry means at
        // least one id differs from the preset.
        if (_ChangedIdsInPresets[CurrentPresetWithGuid] != null)
          return true;
        return false;
      }
    }

    /// <summary>
    /// Return an enumeration of all setting ids defined by the current active preset. This will allow to access settings
    /// by a more general interface without sticking to group preset filtering.
    /// </summary>
    public ReadOnlyCollection<PARAMETER_ID> IdsInPreset
    {
      get
      {
        // Allocate a list of preset ids
        if (_idsInPreset == null)
        {
          List<PARAMETER_ID> lst = new List<PARAMETER_ID>();
          _idsInPreset = new ReadOnlyCollection<PARAMETER_ID>(lst); // readonly list of id's for the current preset
        }
        return _idsInPreset;
      }
    }
    ReadOnlyCollection<PARAMETER_ID> _idsInPreset;

    /// <summary>
    /// Return the stored value from the active presets dictionary. Them ui supporting this 
    /// interface will always get the loaded values from the preset dialog instead of the currently
    /// hardware applied ones. Whether this is sufficeint needs to be evaluated.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public object GetPresetValueFromId(PARAMETER_ID id)
    {
      // Check for valid preset
      if (CurrentPreset != null && _ActivePresets.ContainsKey(CurrentPreset))
      {
        Dictionary<int, object> presetIdValueDict = _ActivePresets[CurrentPreset];
        if (presetIdValueDict.ContainsKey((int)id))
          return presetIdValueDict[(int)id];
      }
      // Something went wrong
      return null;
    }

    /// <summary>
    /// This function adds/removes the speciefied id as changed to the dictionary of changed settings for
    /// the current preset. This dictionary is required to indicate which settings are different from the preset state.
    /// </summary>
    /// <param name="id"></param>
    public void SetPresetIdChangeState(PARAMETER_ID id, bool bChanged)
    {
      List<PARAMETER_ID> lst = new List<PARAMETER_ID>();
      PARAMETER_ID[] idarr = null;
      if (_ChangedIdsInPresets.ContainsKey(CurrentPresetWithGuid))
      {
        idarr = _ChangedIdsInPresets[CurrentPresetWithGuid];
      }
          // get the last changed status or add a new set in the dictionary
      if (idarr != null)
        lst.AddRange(idarr);
      if (lst != null)
      {
        // Add or remove the recent setting changed as id to the id arraylist
        if (!lst.Contains(id) && bChanged == true)
          lst.Add(id);
        else if (lst.Contains(id) && bChanged == false)
          lst.Remove(id);
      }
      else
      { // If the dictionary doesn't contain an entry for the current preset, create one ...
        if (bChanged)
          lst.Add(id);
      }
      // ... and store it in the dictionary if its valid
      if (lst.Count > 0)
      {
        // only depending on keepTrack flag
        if (KeepTrackOfChangedIdsInPresets)
          _ChangedIdsInPresets[CurrentPresetWithGuid] = lst.ToArray();
      }
      else
      { //else remove the entry from the dictionary
        _ChangedIdsInPresets.Remove(CurrentPresetWithGuid);
      }
    }

    /// <summary>
    /// Calculate the ids in preset.
    /// </summary>
    /// <param name="historyActions"></param>
    protected void UpdateIdsInPreset(List<HistoryAction> historyActions)
    {
      List<PARAMETER_ID> ids = new List<PARAMETER_ID>();
      foreach (var hist in historyActions)
      {
        ids.Add((PARAMETER_ID)hist.ID);
      }
      _idsInPreset = new ReadOnlyCollection<PARAMETER_ID>(ids);

    }
    #endregion

    #region ###### Preset storage ##########################

    /// <summary>
    /// Create a new material preset
    /// </summary>
    public bool CreatePreset(string name, PresetGroups groups)
    {
      using (new LogRegion("Preset name: " + name))
      {
        // Export preset into cuttent user scope
        bool res = false;
        if (SystemUser.HasAdminRights)
        {
          // Admins always save into the admin folder and others into the user folder. Only the
          // list cache for that folder is cleared.
          res = CreatePreset(name, PresetPaths.Admin, groups, true);
          if (res) presetsCustomAdmin = null;
        }
        else
        {
          res = CreatePreset(name, PresetPaths.User, groups, true);
          if (res) presetsCustomUser = null;
        }

        // Invalidate all cached data
        presetsAll = null;

        // Signal all new status if successful
        if (res) SetPreset(name);

        //Always notify changed preset list even if false was returned!
        OnPresetListChanged();
        return res;
      }
    }

    /// <summary>
    /// Create a new material preset
    /// </summary>
    public bool CreatePreset(string name, string folder, PresetGroups groups, bool includeInPresetList)
    {
      // Validate
      string fileName = Presetname2FileName(name);
      // If the name is not cached, it is used directly as the file name, which writes that name
      // into the file as "Preset Name".
      if (string.IsNullOrEmpty(fileName)) fileName = name;//should only happen for officialname=autoscanpreset

      string presetfilename = Path.Combine(folder, fileName + strExtension);
      // An existing file is overwritten entirely. Nothing from the old preset is merged in.
      if (File.Exists(presetfilename))
        File.Delete(presetfilename);

      // Prepare storage handler
      IProfile prof = new Xml(presetfilename);
      ((Xml)prof).RootName = "Preset";
      using (XmlBuffer xmlBuf = ((XmlBased)prof).Buffer(true))
      {

        // Write general preset infos
        string culture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

        // Force culture to english for loading the preset because of fileformat specification for doubles and numbers
        var userCulture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-us");

        prof.SetValue("Preset Info", "Version", supportedPresetVersion);
        prof.SetValue("Preset Info", "Creation Time", DateTime.Now);
        prof.SetValue("Preset Info", "Preset Type", "Custom Task Preset");
        prof.SetValue("Preset Info", "Preset Name-" + culture, name);
        prof.SetValue("Preset Info", "Preset Name", fileName);
        prof.SetValue("Preset Info", "Sorting Order", 0);
        if (groups.PresentComment != null)
          prof.SetValue("Preset Info", "Comment", groups.PresentComment);

        // Store preset
        ApplyPresetGroups(groups);
        bool res = DoCreatePreset(ref prof, presetfilename);
        if (res)
        {
          // Include new name into database if wanted
          if (includeInPresetList)
          {
            //for keeping the presetslists a little bit up to date
            if (presetFilename2localizedName.ContainsKey(fileName))
              presetFilename2localizedName.Remove(fileName);
            presetFilename2localizedName.Add(fileName, name);

            if (localizedPreset2FileName.ContainsKey(name))
              localizedPreset2FileName.Remove(name);
            localizedPreset2FileName.Add(name, fileName);
          }
        }
        // The culture is restored only on a normal return. An exception in ApplyPresetGroups or
        // DoCreatePreset leaves en-us set.
        Thread.CurrentThread.CurrentCulture = userCulture;
        return res;
      }
    }

    /// <summary>
    /// Apply the configured settings to the scanner
    /// </summary>
    /// <param name="groups"></param>
    void ApplyPresetGroups(PresetGroups groups)
    {
      // Temporarily disable history. This is a quick workaround for ComPreset setproperties,
      // which would flood the LS with unneccessary commands.  
      // The preset was saved in different sessions and commands were created each time a preset
      // was opened. This way once the preset was written we got lots of commands because each
      // session was recording its own commands. Now the commands are disabled while saving the 
      // preset. When re-opening the preset only one command is recorded as usual.
      // It would be much better to find a solution to this at the UI logic which is generating
      // the commands.
      using (new LogRegion())
      {
        // The previous state is restored rather than forced to true, so nested disabling still
        // works. An exception in DoApplyPresetGroups skips this restore.
        bool oldEnabled = HistoryActionManager.Instance.HistoryEnabled;
        HistoryActionManager.Instance.HistoryEnabled = false;

        // filter/apply desired groups
        DoApplyPresetGroups(groups);

        HistoryActionManager.Instance.HistoryEnabled = oldEnabled;
      }
    }

    /// <summary>
    /// Delete a material preset
    /// </summary>
    public void DeleteCustomPreset(string presetname)
    {
      using (new LogRegion())
      {
        // Find/remove associated custom/user file
        string filename = Path.Combine(PresetPaths.User, Presetname2FileName(presetname) + strExtension);

        if (File.Exists(filename))
        {
          File.Delete(filename);
          presetsCustomUser = null;
        }
        else  // Find/remove associated custom/user file
        {
          if (SystemUser.HasAdminRights)
          {
            filename = Path.Combine(PresetPaths.Admin, Presetname2FileName(presetname) + strExtension);
            if (File.Exists(filename))
            {
              File.Delete(filename);
              presetsCustomAdmin = null;
            }
            else
              return;
          }
          else
            return;
        }

        // Invalidate all cached data
        presetsAll = null;

        // Reset preset?
        Setup.PresetSetting.Set(null, false);

        // Forward
        DoDeleteCustomPreset(filename);

        OnPresetListChanged();
      }
    }

    /// <summary>
    /// Clear all buffers after changes to the configuration of storage location WHEN setting/restoring a preset
    /// In that case all preset lists have to be RELOADED. This is different f.e. for the initial import of presets
    /// in the application's start UI.
    /// </summary>
    public void ReinitializePresetList()
    {
      // The user list is not cleared here, and neither are the name dictionaries, so cached user
      // names and name mappings stay in place.
      presetsCustomAdmin = null;
      presetsPredefined = null;
      presetsAll = null;
    }

    /// <summary>
    /// Validate a material preset file for being usable
    /// </summary>
    /// <param name="filename">complete filename to validate</param>
    protected bool IsPresetValid(string filename)
    {
      // filename valid?
      if (!File.Exists(filename)) return false;

      IReadOnlyProfile prof = new Xml(filename);
      using (XmlBuffer xmlBuf = ((XmlBased)prof).Buffer())
      {
        // Validate preset file version
        int ver = prof.GetValue("Preset Info", "Version", 0);
        // Only files whose version equals supportedPresetVersion are listed. A missing version
        // reads as 0 and is rejected.
        if (ver != supportedPresetVersion)
          return false;

        // Validate for content supported by device
        return IsPresetValid(ref prof);
      }
    }
    #endregion

    #region ###### Notify events ##########################

    /// <summary>
    /// Event to notify UIs about a change in the available presets
    /// </summary>
    public event EventHandler<EventArgs> evNotifyPresetListChanged;

    /// <summary>
    /// Trigger notification
    /// </summary>
    protected void OnPresetListChanged()
    {
      if (evNotifyPresetListChanged != null) evNotifyPresetListChanged(this, new EventArgs());
    }

    /// <summary>
    /// Event to notify UIs about a change of the current preset
    /// </summary>
    public event EventHandler<EventArgs> evNotifyCurrentPresetChanged;

    /// <summary>
    /// Trigger notification
    /// </summary>
    protected void OnCurrentPresetChanged()
    {
      // The event is not lost: the CurrentPreset setter raises it once, after clearing the flag.
      if (inSetPreset) return; // Deferr event until end of SetPreset function

      if (evNotifyCurrentPresetChanged != null) evNotifyCurrentPresetChanged(this, new EventArgs());
    }

    #endregion


    #region ### abstract ###
    /// <summary>
    /// Return the preset Id of the implementing class. Needed for generic handling of preset
    /// in base class
    /// </summary>
    protected abstract PARAMETER_ID PresetId { get; }

    /// <summary>
    /// Load settings from preset into history action list so they can be applied easyily
    /// </summary>
    /// <param name="prof">the preset file to load in</param>
    /// <param name="historyActions">the history list where th params have to be stored</param>
    /// <param name="file">on error the fail is meantioned by this</param>
    /// <param name="presetIdValueDict">dictionary containing all values, who has been in the preset</param>
    protected abstract void LoadPresetToHistory(ref IReadOnlyProfile prof, ref List<HistoryAction> historyActions, string file, ref Dictionary<int, object> presetIdValueDict);

    /// <summary>
    /// Store the preset specific settings into the preset file
    /// </summary>
    /// <param name="prof">preset profile to write</param>
    /// <param name="file">preset filename</param>
    protected abstract bool DoCreatePreset(ref IProfile prof, string file);

    /// <summary>
    /// Apply the selected preset groups
    /// </summary>
    /// <param name="groups">preset groups to apply</param>
    protected abstract void DoApplyPresetGroups(PresetGroups groups);

    /// <summary>
    /// Perform the extension specific part of deleting a preset
    /// </summary>
    /// <param name="file">on error the fail is meantioned by this</param>
    protected abstract void DoDeleteCustomPreset(string file);

    /// <summary>
    /// Validating
    /// </summary>
    /// <param name="prof">settings filename to check</param>
    /// <returns>false if not to be supported</returns>
    protected abstract bool IsPresetValid(ref IReadOnlyProfile prof);

    #endregion
  }
}
