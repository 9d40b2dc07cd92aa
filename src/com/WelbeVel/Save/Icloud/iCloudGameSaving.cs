/*
 * Keeps a keyed store of typed, timestamped byte values, copied to a local binary file and to a
 * cloud saved game named GameSaveData through ISN_GameSaves. Awake reads the file into localdata
 * and starts a cloud fetch; when it arrives, the remote store is merged into localdata and the
 * newest saveTime wins per key. Setters change localdata only in memory. SaveData writes the file
 * and, once the fetch has finished, merges localdata into remoteData and uploads it; otherwise it
 * sets loadAndSave and fetches first. Getters read only localdata.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

namespace WelbeVel.iCloud
{
	public class iCloudGameSaving : Singleton<iCloudGameSaving>
	{
		public const string saveFileName = "GameSaveData.sav";

		public static Action OnLoadedDataCompleted;
		public static Action OnFaildLoadedData;
		public static Action<bool> OnGameSaved;

		/// <summary>
		/// Each value is stored as bytes, with a type tag the getters check and a FileTime stamp
		/// that merging compares.
		/// </summary>
		[System.Serializable]
		protected class DataInfo
		{
			public DataType DataType;
			public long saveTime;
			public byte[] value;
		}
		protected enum DataType
		{
			ByteArray,
			Object,
			Float,
			Int,
			String
		}

		protected Dictionary<string, DataInfo> localdata = new Dictionary<string, DataInfo>();
		protected Dictionary<string, DataInfo> remoteData = new Dictionary<string, DataInfo>();
		protected bool dataLoaded = false;
		protected bool loadAndSave = false;

		protected override void Awake()
		{
			base.Awake();
			LoadGameDataFromFile();
			LoadData();
		}
		/// <summary>
		/// For keys in both maps the later saveTime wins and ties keep the destination; keys only
		/// in from are added. If from holds a at 200 and b, and to holds a at 100 and c, the result
		/// is a at 200, b and c. The work is done on copies, and to is replaced with the new
		/// dictionary.
		/// </summary>
		protected static void MergeDictionary(Dictionary<string, DataInfo> from, ref  Dictionary<string, DataInfo> to)
		{
			Dictionary<string, DataInfo> tempFrom = new Dictionary<string, DataInfo>(from);
			Dictionary<string, DataInfo> tempTo = new Dictionary<string, DataInfo>(to);

			foreach (KeyValuePair<string, DataInfo> item in to)
			{
				if (from.ContainsKey(item.Key))
				{
					DataInfo valuefrom = tempFrom[item.Key];
					DataInfo valueTo = tempTo[item.Key];
					if (valuefrom != null && valueTo != null)
					{
						if (valuefrom.saveTime > valueTo.saveTime)
							tempTo[item.Key] = valuefrom;
					}
					tempFrom.Remove(item.Key);
				}
			}
			foreach (KeyValuePair<string, DataInfo> item in tempFrom)
			{
				tempTo.Add(item.Key, item.Value);
			}
			to = tempTo;
		}
		public static void LoadData()
		{
			// The handler unsubscribes itself, so each subscription serves one fetch.
			ISN_GameSaves.ActionSavesFetched += instance.OnCloudDataReceivedAction;
			ISN_GameSaves.Instance.FetchSavedGames();
		}
		protected void OnCloudDataReceivedAction(GK_FetchResult data)
		{
			ISN_GameSaves.ActionSavesFetched -= instance.OnCloudDataReceivedAction;
			// With no saved games the fetch still counts as loaded, so a waiting save goes ahead
			// and creates the cloud copy.
			if (data.SavedGames.Count == 0)
			{
				if (OnFaildLoadedData != null)
					OnFaildLoadedData();
				dataLoaded = true;
				if (loadAndSave)
					SaveData();
				return;
			}

			GK_SavedGame d = data.SavedGames.Find(a => a.Name == "GameSaveData");
			if (d != null)
			{
				d.ActionDataLoaded += SaveDataLoaded;
				d.LoadData();
			}
			else
			{
				dataLoaded = true;
				if (loadAndSave)
					SaveData();
				if (OnFaildLoadedData != null)
					OnFaildLoadedData();
			}
		}
		protected void SaveDataLoaded(GK_SaveDataLoaded data)
		{
			// Unreadable cloud data falls back to the local store, so merging it then changes
			// nothing.
			remoteData = ByteArrayToObject<Dictionary<string, DataInfo>>(data.SavedGame.Data) ?? localdata ?? new Dictionary<string, DataInfo>();
			// A pending save runs here only if an earlier fetch already completed; on a first load
			// the data is merged and loadAndSave stays set.
			if (loadAndSave && dataLoaded)
			{
				loadAndSave = false;
				SaveData();
			}
			else
				MergeDictionary(remoteData, ref localdata);

			dataLoaded = true;
			if (OnLoadedDataCompleted != null)
				OnLoadedDataCompleted();
		}
		public static void SaveData()
		{
			// The local file is written on every call, whether or not the cloud is reachable.
			instance.SaveGameDataToFile();
			if (instance.dataLoaded)
			{
				instance.loadAndSave = false;
				MergeDictionary(instance.localdata, ref instance.remoteData);
				ISN_GameSaves.ActionGameSaved += instance.HandleActionGameSaved;
				// Uploads the merged store, so the cloud copy keeps newer remote entries too.
				ISN_GameSaves.Instance.SaveGame(ObjectToByteArray(instance.remoteData), "GameSaveData");
			}
			else
			{
				instance.loadAndSave = true;
				LoadData();
			}
		}
		public static void ClearSaveData()
		{
			// Replaces the cloud copy with an empty store; localdata and the local file stay as
			// they are.
			ISN_GameSaves.Instance.SaveGame(ObjectToByteArray(new Dictionary<string, DataInfo>()), "GameSaveData");
		}
		protected void HandleActionGameSaved(GK_SaveResult res)
		{
			ISN_GameSaves.ActionGameSaved -= instance.HandleActionGameSaved;
			if (OnGameSaved != null)
				OnGameSaved(res.IsSucceeded);
			if (res.IsSucceeded)
				Debug.Log("================== Saved Succeeded ======================");
			else
				Debug.Log("================ Saved Not Succeeded ====================");
		}

		public static void SetFloat(string key, float Value)
		{
			SetData(key, BitConverter.GetBytes(Value), DataType.Float);
		}
		public static void SetInt(string key, int Value)
		{
			SetData(key, BitConverter.GetBytes(Value), DataType.Int);
		}
		public static void SetString(string key, string Value)
		{
			SetData(key, System.Text.Encoding.UTF8.GetBytes(Value), DataType.String);
		}
		public static void SetObject(string key, object Value)
		{
			SetData(key, ObjectToByteArray(Value), DataType.Object);
		}
		protected static void SetData(string key, byte[] Value, DataType DataType)
		{
			if (instance.localdata.ContainsKey(key))
			{
				DataInfo data = instance.localdata[key];
				data.DataType = DataType;
				// DateTime.Now.ToFileTime gives local time in 100-nanosecond ticks, the scale
				// MergeDictionary compares.
				data.saveTime = DateTime.Now.ToFileTime();
				data.value = Value;
			}
			else
			{
				DataInfo data = new DataInfo();
				data.value = Value;
				data.DataType = DataType;
				data.saveTime = DateTime.Now.ToFileTime();
				instance.localdata.Add(key, data);
			}
		}

		public static float GetFloat(string key, float defaultValue)
		{
			if (instance.localdata.ContainsKey(key))
			{
				try
				{
					DataInfo data = instance.localdata[key];
					// A type mismatch falls through to the default, as does a byte array too short
					// to convert, which the catch handles.
					if (data.DataType == DataType.Float)
						return BitConverter.ToSingle(data.value, 0);
				}
				catch
				{
					return defaultValue;
				}
			}
			return defaultValue;
		}
		public static int GetInt(string key, int defaultValue)
		{
			if (instance.localdata.ContainsKey(key))
			{
				try
				{
					DataInfo data = instance.localdata[key];
					if (data.DataType == DataType.Int)
						return BitConverter.ToInt32(data.value, 0);
				}
				catch
				{
					return defaultValue;
				}
			}
			return defaultValue;
		}
		public static string GetString(string key, string defaultValue)
		{
			if (instance.localdata.ContainsKey(key))
			{
				try
				{
					DataInfo data = instance.localdata[key];

					if (data.DataType == DataType.String)
						return System.Text.Encoding.UTF8.GetString(data.value);
				}
				catch
				{
					return defaultValue;
				}
			}
			return defaultValue;
		}
		public static byte[] GetByteArray(string key)
		{
			if (instance.localdata.ContainsKey(key))
			{
				return instance.localdata[key].value;
			}
			return null;
		}
		public static T GetObject<T>(string key) where T : class
		{
			// The cast sits outside any try, so it throws if the stored object is not a T.
			return (T)GetObject(key);
		}
		public static object GetObject(string key)
		{
			if (instance.localdata.ContainsKey(key))
			{
				try
				{
					DataInfo data = instance.localdata[key];
					if (data.DataType == DataType.Object)
						return ByteArrayToObject(data.value);
				}
				catch
				{
					return null;
				}
			}
			return null;
		}

		public static byte[] ObjectToByteArray(System.Object obj)
		{
			if (obj == null)
				return null;
			BinaryFormatter bf = new BinaryFormatter();
			MemoryStream ms = new MemoryStream();
			bf.Serialize(ms, obj);

			return ms.ToArray();
		}
		public static T ByteArrayToObject<T>(byte[] arrBytes) where T : class
		{
			return (T)ByteArrayToObject(arrBytes);
		}
		public static object ByteArrayToObject(byte[] arrBytes)
		{
			// Any failure, including null input or bytes of an incompatible type, returns null.
			try
			{
				MemoryStream memStream = new MemoryStream();
				BinaryFormatter binForm = new BinaryFormatter();
				memStream.Write(arrBytes, 0, arrBytes.Length);
				memStream.Seek(0, SeekOrigin.Begin);
				return binForm.Deserialize(memStream);
			}
			catch
			{
				return null;
			}
		}

		public void LoadGameDataFromFile()
		{
			if (File.Exists(Application.persistentDataPath + "/" + saveFileName))
			{
				try
				{
					using (FileStream file = File.Open(Application.persistentDataPath + "/" + saveFileName, FileMode.Open))
					{
						BinaryFormatter bf = new BinaryFormatter();
						// Read or cast failures are swallowed and localdata keeps its current
						// content.
						localdata = (Dictionary<string, DataInfo>)bf.Deserialize(file) ?? localdata ?? new Dictionary<string, DataInfo>();
						file.Close();
					}
				}
				catch
				{
				}
			}
		}
		public void SaveGameDataToFile()
		{
			// File.Create truncates any existing file, so the file holds exactly the current
			// localdata.
			using (FileStream file = File.Create(Application.persistentDataPath + "/" + saveFileName))
			{
				BinaryFormatter bf = new BinaryFormatter();
				bf.Serialize(file, localdata);
				file.Close();
			}
		}
	}
}
