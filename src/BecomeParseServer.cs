/*
 * Talks to a Parse server and keeps a cache of one ParseObject per table, where the table name is
 * the type name of T: for example, SaveData(new UserData()) targets table "UserData". Start
 * configures the client and restores a saved map from table name to objectId. The load and save
 * methods fill both dictionaries from task continuations, and record an objectId only the first
 * time a table gets one. When the map changes, a flag is set and Update writes the map with ES2,
 * so the file write happens in Update and not in the continuation. Results reach callers through
 * static delegates.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Reflection;

using System.Collections.Generic;
using Parse;

public class BecomeParseServer : MonoBehaviour {

	
	/// <summary>
	/// Set in Awake to the instance found in the scene, and null before that.
	/// </summary>
	protected static BecomeParseServer s_instance = null;
	public static BecomeParseServer Instance
	{
		get { return s_instance; }
	}

	/// <summary>
	/// ES2 key under which the table-to-objectId map is stored: it is read in Start and written in
	/// Update.
	/// </summary>
	private string OBJECTID_KEY = "OBJECTID_KEY";

	/// <summary>
	/// Start builds the server address as "ServerURL/PackageName". For example, "srv" and "pkg"
	/// give "srv/pkg", and PackageName is also used as the application id.
	/// </summary>
	public string ServerURL = string.Empty;
	public string PackageName = string.Empty;

	/// <summary>
	/// SaveData copies only public instance properties of T, so fields and static properties are
	/// never sent.
	/// </summary>
	BindingFlags propertyFlags = BindingFlags.Public | BindingFlags.Instance;

	/// <summary>
	/// Keyed by table name, with at most one object per table; every successful load replaces the
	/// entry.
	/// </summary>
	public Dictionary<string, ParseObject> mParseObjDic = new Dictionary<string, ParseObject>();

	/// <summary>
	/// An entry is added only when the table has none, so the first recorded objectId stays even if
	/// a later load returns a different row.
	/// </summary>
	private Dictionary<string, string> mObjectIdDic = new Dictionary<string, string>();

	// Load and save continuations run on worker threads, so both dictionaries are used under this lock.
	private object mDicLock = new object();

	public bool showDebugLogging = false;

	/// <summary>
	/// Continuations set this when the map gains an entry; Update clears it and writes the map.
	/// </summary>
	private bool saveObjectIdFlag = false;

	/// <summary>
	/// The findKey overload of LoadData raises these three delegates; the objectId overload raises
	/// none of them.
	/// </summary>
	public static parseDelegate dataLoadSuccess = null;
	public static parseDelegate dataLoadFail = null;
	public static parseDelegate dataLoadNotFound = null;
	
	public static parseExistDelegate dataExist = null;

	public static parseChangeDelegate changeDelegate = null;
	
	/// <summary>
	/// True from the start of SaveData until that save completes or throws; overlapping saves share
	/// it, so the first one to finish clears it.
	/// </summary>
	public static bool isUserDataSaveIng = false;
	
	public delegate void parseDelegate(string type, ParseObject dic);
	
	public delegate void parseExistDelegate(bool isExist);
	public delegate void parseChangeDelegate(string type, bool isChange);
	
	void Awake()
    {
        // A second instance whose static reference already points elsewhere destroys its whole
        // GameObject, and the first instance stays.
        if( (s_instance != null) && (Instance != this) )
        {
            Destroy(this.gameObject);
            return;
        }
        s_instance = (BecomeParseServer)FindObjectOfType(typeof(BecomeParseServer));
        if( s_instance == null )
        {
            Debug.LogError("an instance of " + typeof(BecomeParseServer) + "is need in the scene, but ther is none.");
        }

    }

	// Use this for initialization
	void Start () {
		
		// Every query method uses the client configured here, so they depend on Start having run.
		ParseClient.Configuration config = new ParseClient.Configuration();
		config.ApplicationId = PackageName;
		config.Server = string.Format("{0}/{1}",ServerURL,PackageName);		
		config.WindowsKey = string.Empty;

		ParseClient.Initialize(config);


		// Loading replaces the dictionary object, so entries added before Start are dropped; with
		// no stored key, the empty map stays.
		if(ES2.Exists(OBJECTID_KEY))
		{
			mObjectIdDic = ES2.LoadDictionary<string, string>(OBJECTID_KEY);	
		}
		if(showDebugLogging)
		{
			foreach (KeyValuePair<string, string> pair in mObjectIdDic) 
			{
				Debug.LogError(string.Format("ParseObject key:{0}, value:{1}", pair.Key, pair.Value));
			}
		}
		
		
	}
	
	// Update is called once per frame
	void Update () {
		if(saveObjectIdFlag)
		{	
			if(showDebugLogging)
			{
				Debug.Log("Update saveObjectIdFlag : "+saveObjectIdFlag);
			}
			
			// The flag is cleared before the write. A continuation that adds an entry meanwhile
			// waits on the lock, then sets the flag again, so its entry is written on the next
			// frame.
			saveObjectIdFlag = false;
			lock(mDicLock)
			{
				ES2.Save<string, string>(mObjectIdDic,OBJECTID_KEY);
			}
		}
	}

	//로컬저장되어있는 ObjectId 매치해서 미리 오브젝트 만듬
	public void CreateDataObjects()
	{
		// For each stored table not already cached, builds an unfetched object that carries only
		// its objectId, so that SaveData later reuses it with that id.
		lock(mDicLock)
		{
			if(mObjectIdDic.Count > 0)
			{
				foreach (KeyValuePair<string, string> pair in mObjectIdDic) 
				{
					if(mParseObjDic.ContainsKey(pair.Key) == false)
					{
						Debug.LogError(string.Format("CreateDataObjects key:{0}, value:{1}", pair.Key, pair.Value));
						ParseObject obj = new ParseObject(pair.Key);
						obj.ObjectId = pair.Value;
						mParseObjDic.Add(pair.Key,obj);
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// The objects argument only fixes T and its value is not read. The method fetches the row by
	/// objectId, caches it and records the id; failures are only logged and no delegate is called.
	/// </summary>
	public void LoadData<T>(T objects, string objectId)
	{
		string tableName = typeof (T).Name;
		
		if(showDebugLogging)
		{
			Debug.Log("LoadData Table Name ["+typeof(T).Name+"]");			
		}		
		
		// The try covers only building and starting the query; failures inside the task are
		// handled in the continuation.
		try
		{
			ParseQuery<ParseObject> query = ParseObject.GetQuery(tableName);
			
			query.GetAsync(objectId).ContinueWith(t => 
								{
				
				if(showDebugLogging)
				{
					Debug.Log("LoadData IsFaulted : " +t.IsFaulted + " / LoadData Exception : " + t.Exception);
				}
				
				if(t.IsFaulted)
				{
					Debug.LogError("BecomeParse: LoadData Error Exception : "+t.Exception.ToString());
					return;
				}
				
				lock(mDicLock)
				{
					// ExistParseObject takes no lock itself, and is called here while mDicLock is
					// held.
					if(ExistParseObject(tableName))
					{
						mParseObjDic[tableName] = t.Result;
					}
					else
					{
						mParseObjDic.Add(tableName,t.Result);
					}
				
					string savedId = string.Empty;

					// An id already recorded is kept; only a table with no id gets this row's id,
					// and the flag makes Update persist it.
					if(mObjectIdDic.TryGetValue(tableName, out savedId))
					{
						Console.WriteLine("For key = \"tif\", value = {0}.", savedId);
					}
					else
					{
						mObjectIdDic.Add(tableName,t.Result.ObjectId);
						saveObjectIdFlag = true;
						Console.WriteLine("Key = \"tif\" is not found.");
					}
				}
			});
		}
		catch(Exception  e)
		{
			Debug.LogError("BecomeParse: LoadData Error Exception : "+e.ToString());
		}
	}


	/// <summary>
	/// Only the first matching row is used. dataLoadFail is raised when starting the query throws
	/// and when the query fails inside the task.
	/// </summary>
	public void LoadData<T>(T objects, string findKey, string findValue)
	{
		string tableName = typeof (T).Name;
		
		if(showDebugLogging)
		{
			Debug.Log("LoadData Table Name ["+typeof(T).Name+"]");			
		}		

		try
		{
			ParseQuery<ParseObject> query = ParseObject.GetQuery(tableName).WhereEqualTo(findKey,findValue);

			// FirstOrDefaultAsync yields null when no row has findKey equal to findValue, and that
			// case takes the dataLoadNotFound branch.
			query.FirstOrDefaultAsync().ContinueWith (t => 
			{
				if(t.IsFaulted)
				{
					dataLoadFail.Invoke(typeof (T).Name,null);
					Debug.LogError("BecomeParse: LoadData FindKey Error Exception : "+t.Exception.ToString());
				}
				else if(t.Result != null)
				{
					if(showDebugLogging)
					{
						Debug.Log("LoadData IsFaulted : " +t.IsFaulted + " / LoadData Exception : " + t.Exception);
					}
					
					lock(mDicLock)
					{
						if(ExistParseObject(tableName))
						{
							mParseObjDic[tableName] = t.Result;
						}
						else
						{
							mParseObjDic.Add(tableName,t.Result);
						}
					
						string objectId = string.Empty;

						if(mObjectIdDic.TryGetValue(tableName, out objectId))
						{
							Console.WriteLine("For key = \"tif\", value = {0}.", objectId);
						}
						else
						{
							mObjectIdDic.Add(tableName,t.Result.ObjectId);
							saveObjectIdFlag = true;
							Console.WriteLine("Key = \"tif\" is not found.");
						}
					}


					// Raised after the lock is released, from inside the continuation.
					dataLoadSuccess.Invoke(typeof(T).Name ,t.Result);
				}
				else
				{
					dataLoadNotFound.Invoke(typeof (T).Name,null);
					Debug.LogError("BecomeParse: LoadData FindKey : Result Null");
				}
			});
		}
		catch(Exception  e)
		{
			// Raised on the caller's thread when building or starting the query throws.
			dataLoadFail.Invoke(typeof (T).Name,null);

			Debug.LogError("BecomeParse: LoadData FindKey Error Exception : "+e.ToString());
		}
	}

	/// <summary>
	/// Reports only through dataExist: true when at least one row matches, and false on no match or
	/// on any failure. Nothing is cached or recorded.
	/// </summary>
	public void isExistData<T>(T objects, string findKey, string findValue)
	{
		string tableName = typeof (T).Name;
		
		if(showDebugLogging)
		{
			Debug.Log("ExistData Table Name ["+typeof(T).Name+"]");			
		}		
		
		
		try
		{
			ParseQuery<ParseObject> query = ParseObject.GetQuery(tableName).WhereEqualTo(findKey,findValue);
			
			query.FirstOrDefaultAsync().ContinueWith (t => 
			{
				if(t.IsFaulted)
				{
					Debug.LogError("BecomeParse: ExistData FindKey Error Exception : "+t.Exception.ToString());
					dataExist.Invoke(false);
				}
				else if(t.Result != null)
				{
					Debug.Log("ExistData IsFaulted : " +t.IsFaulted + " / LoadData Exception : " + t.Exception);
					
					dataExist.Invoke(true);
				}
				else
				{
					Debug.LogError("BecomeParse: ExistData FindKey : Result Null");
					dataExist.Invoke(false);
				}
			});
		}
		catch(Exception e)
		{
			Debug.LogError("BecomeParse: ExistData FindKey Error Exception : "+e.ToString());
			dataExist.Invoke(false);
		}
	}

	/// <summary>
	/// Sets "UserID" on the first matching row to the string "NULL" and starts a save.
	/// changeDelegate is told true as soon as that save is issued.
	/// </summary>
	public void ChangeData<T>(T objects, string findKey, string findValue)
	{
		string tableName = typeof (T).Name;
		
		if(showDebugLogging)
		{
			Debug.Log("ChangeData Table Name ["+typeof(T).Name+"]");			
		}		
		
		try
		{
			ParseQuery<ParseObject> query = ParseObject.GetQuery(tableName).WhereEqualTo(findKey,findValue);
			
			query.FirstOrDefaultAsync().ContinueWith (t => 
				{
					if(t.IsFaulted)
					{
						Debug.LogError("BecomeParse: ChangeData FindKey Error Exception : "+t.Exception.ToString());
						changeDelegate.Invoke(tableName,false);
						return;
					}
					ParseObject row = t.Result;
					if(row != null)
					{
						row["UserID"]="NULL";
						// The save task is not awaited, so its outcome does not reach
						// changeDelegate.
						row.SaveAsync();
						Debug.Log("ChangeData IsFaulted : " +t.IsFaulted + " / LoadData Exception : " + t.Exception);
						changeDelegate.Invoke(tableName, true);
					}
					else
					{
						Debug.LogError("BecomeParse: ChangeData FindKey : Result Null");
						changeDelegate.Invoke(tableName,false);
					}
				});
		}
		catch(Exception e)
		{
			Debug.LogError("BecomeParse: ChangeData FindKey Error Exception : "+e.ToString());
			changeDelegate.Invoke(tableName,false);
		}
	}

	/// <summary>
	/// Takes the cached object for the table, or a new one, then copies each non-null property onto
	/// it by name and saves it. Null properties are skipped, so a key set earlier on a cached
	/// object keeps its old value. For example, Level=3 with Name=null sends only "Level".
	/// </summary>
	public void SaveData<T>(T objects)
	{
		string tableName = typeof (T).Name;

		if(showDebugLogging)
		{
			Debug.Log("SaveData Table Name ["+typeof(T).Name+"]");
		}

			isUserDataSaveIng = true;
		
		try
		{
			ParseObject parseObj = checkParseObject(tableName);
			foreach (PropertyInfo info in typeof(T).GetProperties(propertyFlags))
			{
				var value = info.GetValue(objects,null);	
				if(value != null)
				{
					parseObj[info.Name] = value;
					if(showDebugLogging)
					{
						Debug.Log("Key ["+info.Name+"] with value ["+value.ToString()+"]");	
					}
				}
			}
			
			parseObj.SaveAsync().ContinueWith(t =>{
				
				isUserDataSaveIng = false;
				
				if(showDebugLogging)
				{
					Debug.Log("ObjectId : "+parseObj.ObjectId +" / SaveData IsFaulted : " +t.IsFaulted + " / SaveData Exception : " + t.Exception);
				}
				
				if (t.IsFaulted) 
				{
					// Only the first inner exception is logged.
					using (IEnumerator<System.Exception> enumerator = t.Exception.InnerExceptions.GetEnumerator()) 
					{
						if (enumerator.MoveNext()) 
						{
							ParseException parseException = enumerator.Current as ParseException;
							if(parseException != null)
								Debug.LogError("BecomeParse: Error Code : [" +  parseException.Code + "] Error Message : "+ parseException.Message);
							else
								Debug.LogError("BecomeParse: Error Message : "+ enumerator.Current.Message);
						}
					}
				} 
				else 
				{
					// After the first successful save of a table, its new objectId is recorded;
					// later saves leave the map unchanged.
					lock(mDicLock)
					{
						string objectId = string.Empty;

						if(mObjectIdDic.TryGetValue(tableName, out objectId))
						{
							Console.WriteLine("For key = \"tif\", value = {0}.", objectId);
						}
						else
						{
							mObjectIdDic.Add(tableName,parseObj.ObjectId);
							saveObjectIdFlag = true;
							Console.WriteLine("Key = \"tif\" is not found.");
						}
					}
				}
			});
		}
		catch(Exception  e)
		{
			isUserDataSaveIng = false;
			Debug.LogError("BecomeParse: SaveData Error Exception : "+e.ToString());
		}
	}

	//입력받은 테이블의 ObjectId가져오기
	public string GetObjectId(string tableName)
	{
		// Returns the recorded id, or string.Empty when the table has never been loaded or saved.
		string returnId = string.Empty;

		lock(mDicLock)
		{
			if(mObjectIdDic.TryGetValue(tableName, out returnId))
			{
				Console.WriteLine("For key = \"tif\", value = {0}.", returnId);
				return returnId;
			}
			else
			{
				Console.WriteLine("Key = \"tif\" is not found.");
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// A linear scan with the same result as ContainsKey. Both callers already hold mDicLock.
	/// </summary>
	private bool ExistParseObject(string tableName)
	{
		foreach (KeyValuePair<string, ParseObject> pair in mParseObjDic) 
		{
			// 밖에 딕셔너리에 있는게 존재할 경우 존제 true
			if(pair.Key.Equals(tableName))
				return true;
		}

		return false;
	}

	private ParseObject checkParseObject(string tableName)
	{
		ParseObject returnObj = null;

		// Lookup and insert happen under one lock, so concurrent callers for the same table get
		// the same cached object.
		lock(mDicLock)
		{
			foreach (KeyValuePair<string, ParseObject> pair in mParseObjDic) 
			{
				if(showDebugLogging)
				{
					Debug.Log(string.Format("Dictionary Key [{0}] with value [{1}]",pair.Key,pair.Value));
				}
				if(pair.Key.Equals(tableName))
				{
					returnObj = pair.Value;
					break;
				}
			}

			if(returnObj == null)
			{
				returnObj = new ParseObject(tableName);
				mParseObjDic.Add(tableName,returnObj);
			}
		}

		return returnObj;
	}


}
