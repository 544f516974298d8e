/*
 * Static caches of mission and character tables, kept both as ID-keyed dictionaries and as lists.
 * InitData fills the dictionaries once per run. Each getter reloads its own cache when it is null
 * or empty, so lookups work even before InitData has run. The list getters load the whole table on
 * first use and then return that same cached list object, so changes a caller makes to it persist
 * in the cache.
 */
using System.Collections.Generic;

/// <summary>
/// Mission DataTable 總管
/// 提供Search Mission詢問題目的方法， 可透過 Datable 編號獲取
/// 透過名稱獲取
/// 以及透過字詞屬性獲取
/// 三者的方法
///
/// 內部資料使用字典與陣列存放，透過關鍵字將實體資料對應相關的筆數資料供查詢用
/// </summary>
public class DataManager
{

	// 因為遊戲開始即會呼叫Init
	// 此旗標用證查詢等到檢查結果是否使用Init完成，或是需主動Init
	public static bool initFlag = false;

	// 檢查Init完成要等待的旗標
	public static bool initDoneFlag = false;
	public static bool DataInitFinishFlag
	{
		get { return initDoneFlag; }
	}
	// Init以各自次數結合現有的 Dictionary與List形式
	static Dictionary<string, MissionData> mMissionDataDic = new Dictionary<string, MissionData>();
	static List<MissionData> mMissionDataList = new List<MissionData>();
	static Dictionary<string, CharacterData> mCharacterDataDic = new Dictionary<string, CharacterData>();
	static List<CharacterData> mCharacterDataList = new List<CharacterData>();

	public static void InitData()
	{
		// 決定初始化是否已進行過
		if (initFlag)
		{
			return;
		}
		// Set before loading, so later calls return at once even if a table came back empty; the
		// getters then reload that table on demand.
		initFlag = true;
		ClearAllList();

		mMissionDataDic = DataReader.LoadTable<string, MissionData>("MissionData", "ID");
		mCharacterDataDic = DataReader.LoadTable<string, CharacterData>("CharacterData", "ID");
	}
	static void ClearAllList()
	{
		mMissionDataList.Clear();
		
	}
	#region Public Query Method
	public static MissionData GetMissionDataById(string ID)
	{
		// 每次查詢前都檢查資料是否為NULL
		if (mMissionDataDic == null || mMissionDataDic.Count == 0)
		{
			mMissionDataDic = DataReader.LoadTable<string, MissionData>("MissionData", "ID");
		}
		return DataReader.GetTableRow<string, MissionData>(mMissionDataDic, ID);
	}
	public static List<MissionData> GetMissionDataList()
	{
		// 每次查詢前都檢查資料是否為NULL
		if (mMissionDataList == null || mMissionDataList.Count == 0)
		{
			mMissionDataList = DataReader.LoadImportData<MissionData>("MissionData");
			// Sorted once, ascending by Sort, when the list is loaded; later calls return the
			// sorted cache without sorting again.
			mMissionDataList.Sort((x, y) => { return x.Sort - y.Sort; });
		}
		return mMissionDataList;
	}
	public static CharacterData GetCharacterDataById(string ID)
	{
		// 每次查詢前都檢查資料是否為NULL
		if (mCharacterDataDic == null || mCharacterDataDic.Count == 0)
		{
			mCharacterDataDic = DataReader.LoadTable<string, CharacterData>("CharacterData", "ID");
		}
		return DataReader.GetTableRow<string, CharacterData>(mCharacterDataDic, ID);
	}
	public static List<CharacterData> GetCharacterDataList()
	{
		// 每次查詢前都檢查資料是否為NULL
		if (mCharacterDataList == null || mCharacterDataList.Count == 0)
		{
			// Unlike missions, characters keep the order the loader returns.
			mCharacterDataList = DataReader.LoadImportData<CharacterData>("CharacterData");
		}
		return mCharacterDataList;
	}
	#endregion
}

/// <summary>
/// 決定泡泡不同等級的名稱與顯示屬性 (必要時需更改路徑類型，以及Check泡泡取得參考下數值)
/// </summary>
public class Data_Ball
{
	/// <summary>
	/// Holds the same kinds of values that DataCalManager's GetName, GetUnloclDis, GetPowerShow,
	/// GetPowerHit and GetReward give for one level.
	/// </summary>
	public string Name;
	public int UnlockDis;
	public float PowerShow;
	public float PowerHit;
	public float Reward;
}

/// <summary>
/// 決定泡泡不同等級屬性的面版數值
/// </summary>
public class Data_Property
{
}
