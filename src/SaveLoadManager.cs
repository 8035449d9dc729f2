/*
 * Writes and reads game saves as zip archives in a folder under the user's Documents. PrepareSave
 * gathers ISaveable entries from the scene and from managers into a CookingSave. SaveInternal
 * serializes that to JSON stamped with an HMAC-MD5 of itself, and WriteZip stores the JSON beside
 * each saveable's binary blob. LoadZip reverses this and hands every loaded saveable a map from id
 * to bytes built from the archive's other entries; CheckMD5 can recheck the stamp afterwards. A
 * separate JSON sheet, keyed by save name, keeps a small thumbnail per save and is loaded into
 * Sheet lazily before use.
 */
using Ionic.Zip;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using LanleTix;
using CS.DailyQuests;

public class SaveLoadManager : Singleton<SaveLoadManager>
{
	private string savePath;

	/// <summary>
	/// Save, RemoveSaveFile and SaveExists all add this extension, and GetSaveFiles and
	/// GetFirstSave filter on it.
	/// </summary>
	private string saveFileExtension = ".cssave";

	/// <summary>
	/// Stays null until LoadSheet runs; Save, SaveSheet and GetThumbnail each load it first if
	/// needed.
	/// </summary>
	private SaveSheet Sheet;

	private string sheetFileName = "sheet_v1.json";

	/// <summary>
	/// Save adds this to a name while sandbox mode is on and strips it while sandbox mode is off.
	/// </summary>
	private string sandboxSavePrefix = "[Sandbox] ";

	public string SavePath => savePath;

	public string SaveFileExtension => saveFileExtension;


	/// <summary>
	/// Holds the ids already handed out; GetGlobalId rejects any candidate found here.
	/// </summary>
	public List<int> globalIds = new List<int>();


	/// <summary>
	/// Auto type names let the polymorphic entries in toSave come back as their concrete types.
	/// Ignoring nulls keeps an empty md5 out of the JSON that gets hashed.
	/// </summary>
	JsonSerializerSettings settings = new JsonSerializerSettings
	{
		TypeNameHandling = TypeNameHandling.Auto
		, NullValueHandling = NullValueHandling.Ignore
		, ReferenceLoopHandling = ReferenceLoopHandling.Ignore

	};

	public JsonSerializerSettings Settings => settings;

	protected override void Init()
	{
		// Every other path in this class is built from this root.
		savePath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/DorvoNor/CookingSim/Saves";

		Utils.InitCrcTable();

		Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
	}

	/// <summary>
	/// Draws random ids until one is neither registered nor int.MinValue, which the BinaryData
	/// methods return to mean "no entry". Range excludes its upper bound, so int.MaxValue is never
	/// drawn. Retries grow as globalIds fills.
	/// </summary>
	public int GetGlobalId()
	{
		int newId = int.MinValue;
		do
		{
			newId = UnityEngine.Random.Range(int.MinValue + 1, int.MaxValue);
		} while (globalIds.Contains(newId) || newId == int.MinValue);

		globalIds.Add(newId);

		return newId;
	}


	/// <summary>
	/// additionalPath is appended directly to savePath, so it must bring its own leading separator.
	/// </summary>
	public void Save(string fileName, string additionalPath = "")
	{
		
		CheckSaveDirectoriesExist(savePath + additionalPath);
		
		string name = fileName;
		// Example: in sandbox mode "slot1" becomes "[Sandbox] slot1", and outside it "[Sandbox]
		// slot1" becomes "slot1". Outside sandbox mode, a name exactly equal to the prefix is left
		// unchanged.
		if (Singleton<SandboxManager>.Me.IsSandBox)
		{
			if (fileName.Length < sandboxSavePrefix.Length || fileName.Substring(0, sandboxSavePrefix.Length) != sandboxSavePrefix)
			{
				name = sandboxSavePrefix + fileName;
			}
		}
		else if (fileName.Length > sandboxSavePrefix.Length && fileName.Substring(0, sandboxSavePrefix.Length) == sandboxSavePrefix)
		{
			name = fileName.Substring(sandboxSavePrefix.Length);
		}

		// When the name was changed, the file under the old name is deleted so the slot does not
		// exist twice. RemoveSaveFile looks only in savePath itself.
		if (fileName != name)
		{
			RemoveSaveFile(fileName);
		}

		// An exception while gathering propagates out of Save before any archive or sheet is
		// written.
		CookingSave cs = PrepareSave();
		if (Sheet == null)
			LoadSheet();
		// The thumbnail is keyed by the final name, the same name the archive and jpg use.
		Sheet.thumbnails[name] = new SaveSheet.Thumbnail(PlayerStats.Me.DayNum, PlayerStats.Me.Cash, Singleton<RecipesManager>.Me.ServeTime, PlayerStats.Me.fame, PlayerStats.Me.fameLevel);
		WriteZip(savePath + additionalPath + "\\" + name + saveFileExtension, SaveInternal(cs), cs);
		SaveSheet();

		// A 320x180 preview of the normal and UI cameras is saved as name.jpg, which LoadSavesPic
		// reads back.
		Texture2D photo = PhotoModeEffects.RenderMainCameraToTexture2DWithResolution(320, 180, FpsCamera.Me.normalCamera, FpsCamera.Me.uiCamera);
		PhotoModeEffects.SaveScreenshotToPath(photo, savePath + additionalPath + "\\" + name + ".jpg");
	}

	/// <summary>
	/// Writes raw text with the save extension instead of a zip; Load&lt;T&gt; reads this format.
	/// </summary>
	public void SaveObjects(string fileName, string content)
	{
		CheckSaveDirectoriesExist(savePath);

		using (StreamWriter sw = new StreamWriter(savePath + "\\" + fileName + saveFileExtension))
		{
			sw.WriteLine(content);
		}
	}

	// The fileName var cannot contain ".cssave" extension
	public bool RemoveSaveFile(string fileName)
	{
		CheckSaveDirectoriesExist(savePath);

		string filePath = savePath + "\\" + fileName + saveFileExtension;

		if (File.Exists(filePath))
		{
			File.Delete(filePath);
			return true;
		}

		return false;
	}

	private void WriteZip(string fullPath, string json, CookingSave cs)
	{
		using (ZipFile zip = new ZipFile())
		{
			// A negative threshold turns off parallel deflate for every entry.
			zip.ParallelDeflateThreshold = -1;

			// LoadZip finds the serialized CookingSave under this exact entry name and treats
			// every other entry as binary.
			zip.AddEntry("JSON", json);

			foreach (ISaveable saveable in cs.toSave)
			{
				if (saveable.BinaryData(out int id, out byte[] data))
				{
					// Entry names are decimal ids, which LoadZip parses back with int.Parse. A
					// saveable that returns false adds no entry.
					zip.AddEntry(id.ToString(), data);
				}
			}

			zip.Save(fullPath);
		}
	}

	public void QuickSave()
	{
		// During the first-play tutorial, the newest archive in the tutorial folder (by creation
		// time) and its jpg are copied over the quicksave instead of saving the live scene.
		if (FirstPlayTutorial.Active)
		{
			string fileSelected = GetFirstSave(GUILoadTutorialPhase.tutorialSavePath, true);
			string saveFilePicFileSelected = Path.ChangeExtension(fileSelected, ".jpg");
			File.Copy(fileSelected, SavePath + "\\quicksave" + SaveFileExtension, true);
			File.Copy(saveFilePicFileSelected, SavePath + "\\quicksave.jpg", true);
		}
		else
		{
			Save("quicksave");
		}
	}

	/// <summary>
	/// toSave is written in the order of these additions. Only the paint entry is wrapped, so a
	/// failure there is logged and the save goes on without it.
	/// </summary>
	private CookingSave PrepareSave()
	{
		CookingSave cs = new CookingSave();


		//Version
		cs.toSave.Add(new VersionSave().SaveYourself());

		//Paint
		try { cs.toSave.Add(PaintManager.Me.GetPaintManagerSave); } catch { Debug.LogError("Problem with PaintManager saving"); }

		cs.toSave.Add(PlayerStats.Me);

		cs.toSave.Add(SandboxManager.Me.SaveYourself());

		var movables = InterfaceHelper.FindObjects<IMovable>(false);

		foreach (var item in movables)
		{
			// A movable that returns null stays out of the save.
			MovableSave m = item.SaveYourself();
			if (m != null)
				cs.toSave.Add(m);
		}

		foreach (var item in DestructibleBase.DestructibleBases)
		{
			cs.toSave.Add(item.SaveYourself());
		}

		foreach (var item in UnityEngine.Object.FindObjectsOfType<Repairable>())
		{
			cs.toSave.Add(item.SaveYourself());
		}

		foreach (var item in UnityEngine.Object.FindObjectsOfType<HingeDestructable>())
		{
			cs.toSave.Add(item.SaveYourself());
		}

		foreach (var item in UnityEngine.Object.FindObjectsOfType<DoorDestruction>())
		{
			cs.toSave.Add(item.SaveYourself());
		}

		foreach (var item in UnityEngine.Object.FindObjectsOfType<Refrigerator>())
		{
			cs.toSave.Add(item.SaveYourself());
		}

		foreach (var item in FanDestruction.Fans)
		{
			cs.toSave.Add(item.SaveYourself());
		}

		foreach (var item in TVDestruction.TVList)
		{
			cs.toSave.Add(item.SaveYourself());
		}

		foreach (var item in LightDestruction.Lights)
		{
			cs.toSave.Add(item.SaveYourself());
		}

		foreach (var item in ShelfDestruction.ShelfList)
		{
			cs.toSave.Add(item.SaveYourself());
		}

		foreach (var item in UnityEngine.Object.FindObjectsOfType<Switch>())
		{
			cs.toSave.Add(item.SaveYourself());
		}

		foreach (var item in UnityEngine.Object.FindObjectsOfType<ActionDestructable>())
		{
			cs.toSave.Add(item.SaveYourself());
		}

		foreach (var item in StandsManager.Me.workStands)
		{
			cs.toSave.Add(item.SaveYourself());
		}

		foreach (var item in UnityEngine.Object.FindObjectsOfType<FrierHeater>())
		{
			cs.toSave.Add(item.SaveYourself());
		}

		cs.toSave.Add(WindowController.Me.SaveYourself());

		foreach (var item in FanController.fans)
		{
			cs.toSave.Add(item.SaveYourself());
		}

		cs.toSave.Add(UnityEngine.Object.FindObjectOfType<Radio>().SaveYourself());

		cs.toSave.Add(FireManager.Me.SaveYourself());

		cs.toSave.Add(DartsShield.Me.SaveYourself());

		cs.toSave.Add(GUITrickNote.SaveYourselves());

		cs.toSave.Add(TimeManager.Me.SaveYourself());

		cs.toSave.Add(SkillSystem.Me.SaveYourself());

		cs.toSave.Add(FirstPlayTutorial.Me.SaveYourself());

		cs.toSave.Add(FirstPlayTutorial.Me.fameTutorial.SaveYourself());

		cs.toSave.Add(AnalyticsManager.Me.Save());

		cs.toSave.Add(DailyQuestsManager.Me.SaveYourself());

		cs.toSave.Add(DecorationManager.Me.SaveYourself());

		cs.toSave.Add(StandsStartStateManager.Me.SaveYourself());
		
		foreach (var item in RecipesManager.Me.currentRecipes)
		{
			cs.toSave.Add(item.SaveYourself());
		}

		// Runs once every entry has been gathered and before any serialization.
		cs.BeforeSave();

		return cs;
	}

	/// <summary>
	/// Serializes twice. The first pass gives the ASCII bytes that are hashed with HMAC-MD5 keyed
	/// by the save salt; the second pass includes that hash in md5. CheckMD5 reproduces the first
	/// pass by clearing md5, so the stamp matches only for unchanged data.
	/// </summary>
	private string SaveInternal(CookingSave cs)
	{
		string jsonText = JsonConvert.SerializeObject(cs, Formatting.Indented, settings);

		var bytes = Encoding.ASCII.GetBytes(jsonText);
		var hmDigest = new HMACMD5(Constants.Me.saveSalt);
		cs.md5 = hmDigest.ComputeHash(bytes);

		return JsonConvert.SerializeObject(cs, Formatting.Indented, settings);
	}

	public void SaveSheet()
	{
		string fileName = savePath + "\\" + sheetFileName;
		if (Sheet == null)
			LoadSheet();
		string jsonText = JsonConvert.SerializeObject(Sheet, Formatting.Indented, settings);
		File.WriteAllText(fileName, jsonText);
	}

	/// <summary>
	/// A missing file, or one that throws while parsing, gives a fresh empty sheet, and that sheet
	/// replaces Sheet.
	/// </summary>
	public SaveSheet LoadSheet()
	{
		string filePath = savePath + "\\" + sheetFileName;
		if (File.Exists(filePath))
		{
			try
			{
				Sheet = JsonConvert.DeserializeObject<SaveSheet>(File.ReadAllText(filePath));
			}
			catch
			{
				Sheet = new SaveSheet();
			}
		}
		else
		{
			Sheet = new SaveSheet();
		}
		return Sheet;
	}

	public string[] GetSaveFiles(string additionalPath = "")
	{
		if (Directory.Exists(savePath + additionalPath))
		{
			// Keeps paths whose text after the last dot equals the extension. For example,
			// "a.b.cssave" is kept, while "a.cssave.bak" and dotless names are dropped.
			return Directory.GetFiles(savePath + additionalPath).Where((string x) =>
			{
				string[] array = x.Split('.');
				if (array.Length < 2)
				{
					return false;
				}
				if ("." + array[array.Length - 1] != SaveFileExtension)
				{
					return false;
				}
				return true;
			}).ToArray();
		}
		return new string[0];
	}

	/// <summary>
	/// Uses the same extension test, on files ordered by creation time: oldest first, or newest
	/// first with descending. Returns the first match's full path, or an empty string when the
	/// folder or a match is missing.
	/// </summary>
	public string GetFirstSave(string additionalPath = "", bool descending = false)
	{
		if (Directory.Exists(savePath + additionalPath))
		{
			DirectoryInfo dirInfo = new DirectoryInfo(savePath + additionalPath);
			FileInfo[] dirFiles = dirInfo.GetFiles();
			if (descending)
				dirFiles = dirFiles.OrderByDescending(delegate (FileInfo p) { return p.CreationTime; }).ToArray();
			else
				dirFiles = dirFiles.OrderBy(delegate (FileInfo p) { return p.CreationTime; }).ToArray();

			for (int i = 0; i < dirFiles.Length; i++)
			{
				string[] array = dirFiles[i].Name.Split('.');
				if (array.Length < 2)
					continue;
				if ("." + array[array.Length - 1] != SaveFileExtension)
					continue;
				return dirFiles[i].FullName;
			}
		}
		return string.Empty;
	}

	public Texture2D LoadSavesPic(string filename)
	{
		string pic_filePath = savePath + "\\" + filename + ".jpg";
		if (File.Exists(pic_filePath))
		{
			// The 2x2 size is only a starting size; LoadImage resizes the texture to the jpg.
			Texture2D tex = new Texture2D(2, 2);
			byte[] fileData = File.ReadAllBytes(pic_filePath);
			tex.LoadImage(fileData);
			return tex;
		}
		return null;
	}

	public bool SaveExists(string fileName)
	{
		return File.Exists(savePath + "\\" + fileName + saveFileExtension);
	}

	/// <summary>
	/// With fromResources, fileName is a Resources path to a TextAsset whose bytes are an archive.
	/// Otherwise it is a bare name under savePath, and a missing file gives null.
	/// </summary>
	public CookingSave Load(string fileName, bool fromResources, bool ignoreMD5 = false)
	{
		if (fromResources)
		{
			TextAsset textAsset = Resources.Load<TextAsset>(fileName);
			return LoadZip(null, new MemoryStream(textAsset.bytes));
		}
		else
		{
			if (SaveExists(fileName))
			{
				return LoadZip(savePath + "\\" + fileName + saveFileExtension);
			}
		}
		return null;
	}

	public CookingSave LoadZip(string fullPath, Stream stream = null)
	{
		CookingSave cs = null;

		Dictionary<int, byte[]> binaries = new Dictionary<int, byte[]>();

		using (MemoryStream ms = new MemoryStream())
		using (StreamReader sr = new StreamReader(ms))
		{
			ZipFile zip = null;

			if (stream != null)
				zip = ZipFile.Read(stream);
			else
				zip = ZipFile.Read(fullPath);

			try
			{
				// The JSON entry is read first, so cs exists before the binary entries are
				// collected.
				zip["JSON"].Extract(ms);
				ms.Position = 0;

				cs = JsonConvert.DeserializeObject<CookingSave>(sr.ReadToEnd(), settings);

				foreach (ZipEntry item in zip)
				{
					if (item.FileName != "JSON")
					{
						using (MemoryStream ms2 = new MemoryStream())
						{
							item.Extract(ms2);
							ms2.Position = 0;
							// Every entry other than JSON must have a name that parses as an int;
							// otherwise int.Parse throws and the finally block still closes the
							// archive.
							binaries.Add(int.Parse(item.FileName), ms2.ToArray());
						}
					}
				}
			}
			finally
			{
				// A damaged archive still has its file closed.
				zip.Dispose();
			}
		}

		// Binaries are handed out only after the archive is closed. Each saveable gets the whole
		// map and picks out its own ids.
		foreach (ISaveable saveable in cs.toSave)
		{
			saveable.DeserializeBinary(binaries);
		}

		return cs;
	}


	/// <summary>
	/// Reads a plain JSON file, such as one written by SaveObjects. Returns default(T) when the
	/// file is absent.
	/// </summary>
	public T Load<T>(string fileName)
	{
		if (SaveExists(fileName))
		{
			using (StreamReader sr = new StreamReader(savePath + "\\" + fileName + saveFileExtension))
				return JsonConvert.DeserializeObject<T>(sr.ReadToEnd(), settings);
		}
		return default(T);
	}

	/// <summary>
	/// Clears md5, then reserializes and rehashes with the same key and encoding as SaveInternal,
	/// and compares byte by byte. On a match md5 is restored; on a mismatch the method returns
	/// false and md5 stays null.
	/// </summary>
	public bool CheckMD5(CookingSave cs)
	{
		byte[] savedMd5 = (byte[])cs.md5.Clone();
		cs.md5 = null;

		string jsonText = JsonConvert.SerializeObject(cs, Formatting.Indented, settings);

		var bytes = Encoding.ASCII.GetBytes(jsonText);
		var hmDigest = new HMACMD5(Constants.Me.saveSalt);

		byte[] loadedMd5 = hmDigest.ComputeHash(bytes);

		for (int index = 0; index < loadedMd5.Length; index++)
		{
			if (loadedMd5[index] != savedMd5[index])
			{
				return false;
			}
		}
		cs.md5 = savedMd5;
		return true;
	}

	/// <summary>
	/// Returns bare names without extension, the form that Load, SaveExists and RemoveSaveFile
	/// expect.
	/// </summary>
	public List<string> GetSavesFileName()
	{
		List<string> savesFile = new List<string>();
		string[] files = Directory.GetFiles(savePath, "*" + saveFileExtension);
		foreach (var item in files)
		{
			string filenameWithoutExtension = Path.GetFileNameWithoutExtension(item);
			savesFile.Add(filenameWithoutExtension);
		}
		return savesFile;
	}
	
	public void CheckSaveDirectoriesExist(string path)
	{
		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}
	}

	/// <summary>
	/// Returns null for a name that has no entry on the sheet.
	/// </summary>
	public SaveSheet.Thumbnail GetThumbnail(string key)
	{
		if (Sheet == null)
			LoadSheet();
		return Sheet[key];
	}
}
