/*
 * Keeps a local DataRoot folder in step with a remote file set and fetches a server list, all
 * advanced by Tick. Each download is a WWW request inside a hand-stepped iterator that Tick moves
 * once per call, and follow-up steps are queued with ExecNextTick for the next Tick. StartDownload
 * compares a remote hash of the file list with the local FileMD5List.json and, on a mismatch,
 * fetches the list, deletes local files it lacks and queues changed ones. StartDownloadDataFiles
 * then runs DownloadThreadCount chains that drain the queue, after which the local list is
 * rewritten.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using Quaterex.ProjectM.SDK;


namespace Quaterex.ProjectM.Core
{
	public class LavaDownloadManager
	{
		
		
		/// <summary>
		/// The data update moves None → Inited → DownloadMD5ForMD5File → DownloadMD5ListFile →
		/// WaitForStartDownLoadDataFiles → DownLoadDataFiles → DataUpdateComplete, jumping to
		/// DataUpdateComplete when nothing needs fetching. The server-list values share the same
		/// State property, so starting that download overwrites the data-update state.
		/// </summary>
		public enum StateId
		{
			None,
			Inited,
			DownloadMD5ForMD5File,
			DownloadMD5ListFile,
			WaitForStartDownLoadDataFiles,	
			DownLoadDataFiles,
			DataUpdateComplete,

			DownloadServerList,				
			DownloadServerListOk,			
		}

		/// <summary>
		/// Set by the failing callback while State stays at the step that failed; only Initlize and
		/// Clear reset it to None.
		/// </summary>
		public enum ErrorCode
		{
			None,
			DownloadMD5ForMD5FileFail,		
			DownloadMD5ListFileFail,		
			DownloadDataFilesFail,			
			DownloadServerListFail,			
		}

		
		
		/// <summary>
		/// Number of concurrent download chains, which are iterators and not OS threads.
		/// OnDownloadThreadEnd treats the run as finished when this many chains have ended, so the
		/// value must not change during a download.
		/// </summary>
		public static int DownloadThreadCount = 2;
		public static string MD5FileName = "FileMD5List.json";
		public static string MD5ForMD5FileName = "MD5ForMD5File.txt";
		private const int _downloadSpeedRecordInterval = 10;

		
		
		private static LavaDownloadManager _instance;

		private String _dataRoot = null;
		private String _md5FilePath = null;
		private String _downloadUrl = null;
		
		private string _downloadedMD5ForMD5File = null;
		/// <summary>
		/// Remote list parsed from FileMD5List.json, mapping a relative path to its MD5 hex and its
		/// size in bytes.
		/// </summary>
		private Dictionary<string, KeyValuePair<string, long>> _downloadedMD5List = null;
		/// <summary>
		/// Local counterpart with the same shape, built by UpdateMD5ListFile or loaded lazily by
		/// GetConfigFileMD5.
		/// </summary>
		private Dictionary<string, KeyValuePair<string, long>> MD5Dict = null;	
		/// <summary>
		/// Baseline for GetDataFilesDownLoadSpeed; MinValue means the data files have not started
		/// downloading in this run.
		/// </summary>
		private DateTime _lastDataFilesDownloadTime  = DateTime.MinValue;
		private long _lastByteDownloaded = 0;
		private int _downloadSpeedRecordCount = 0;

		/// <summary>
		/// Relative paths still to fetch; chains take them from the end.
		/// </summary>
		private List<string> WaitForDownloadList = new List<string>();

		/// <summary>
		/// Pending download iterators that Tick advances. Finished ones are gathered in
		/// _corutineList2Remove and removed after the loop, because a List cannot change while a
		/// foreach runs over it.
		/// </summary>
		private List<System.Collections.IEnumerator> _corutineList = new List<System.Collections.IEnumerator>();
		private List<System.Collections.IEnumerator> _corutineList2Remove = new List<System.Collections.IEnumerator>();

		/// <summary>
		/// Set by a failed data-file download; when Tick sees it, it stops stepping and drops every
		/// pending iterator.
		/// </summary>
		private bool _cancelAllCorutine = false;
		private int _stopedDownloadThread = 0;

		/// <summary>
		/// Actions for the next Tick. Queuing here instead of starting at once keeps new iterators
		/// from being added to _corutineList while Tick enumerates it.
		/// </summary>
		private event Action _execNextTick;

		
		
		public static LavaDownloadManager Instance {
			get {
				if (_instance == null)
				{
					_instance = new LavaDownloadManager();
				}
				return _instance;
			}
		}

		
		public string DataRootPath {
			get {
				if (_dataRoot == null)
				{
					_dataRoot = Utils.GetFilePersistentPath("DataRoot/"); 
				}

				return _dataRoot;
			}
		}

		
		public string DownloadDataRootPath {
			get {
				return DataRootPath;
			}
		}

		
		public string MD5FilePath {
			get {
				if (_md5FilePath == null)
				{
					// Placed in the parent of DataRoot, so the recursive scan of DataRoot in
					// UpdateMD5ListFile never picks up the list itself.
					_md5FilePath = DataRootPath + "../" + MD5FileName;
				}

				return _md5FilePath;
			}
		}

		
		
		/// <summary>
		/// Resolves to the same file as MD5FilePath, so UpdateMD5ListFile writes one file whichever
		/// flag it receives.
		/// </summary>
		public String DownloadMD5FilePath
		{
			get
			{
				return MD5FilePath;
			}
		}

		
		/// <summary>
		/// Total size of the queued files, summed from the sizes in the remote list.
		/// </summary>
		public long ByteWaitForDownload { get; private set; }			
		public long ByteDownloaded { get; private set; }				
		/// <summary>
		/// Estimated bytes of the request in flight, computed as file size times WWW progress; it
		/// stays 0 for downloads started with size 0.
		/// </summary>
		public long ByteDownloading { get; private set; }				

		
		public ServerListInfo DownloadedServerListInfo { get; private set; }	

		public StateId State {get; set;}
		public ErrorCode ErrCode { get; private set; }

		
		
		private LavaDownloadManager ()
		{
			State = StateId.None;
			
		}

		
		/// <summary>
		/// Must run before StartDownload. Builds the base URL from the given root, the client
		/// version and the platform, normalizes its slashes and creates the data folder.
		/// </summary>
		public Boolean Initlize(string downloadUrl)
		{
			_downloadUrl = downloadUrl + "/"
			    + GameClient.instance.preferences.ClientVersion + "/"
				+ Utils.GetCurrentPlatform();

			var scheme = _downloadUrl.StartsWith("https://") ? "https://" : "http://";
			if (_downloadUrl.StartsWith(scheme) == false)
			{
				Debug.LogError("LavaDownloadManager init failed: downloadUrl is not illegal");
				return false;
			}

			_downloadUrl = _downloadUrl.Substring(scheme.Length); 
			_downloadUrl = _downloadUrl.Replace("\\", "/");	
			_downloadUrl = _downloadUrl.Replace("//", "/");	
			_downloadUrl = _downloadUrl.Insert(0, scheme);

			State = StateId.Inited;
			ErrCode = ErrorCode.None;

			Utils.PrepareDirectory(DataRootPath);
			Utils.PrepareDirectory(DownloadDataRootPath);

			return true;
		}

		
		/// <summary>
		/// Resets per-run data and pending iterators so a new run starts from Inited; MD5Dict is
		/// kept and is rebuilt when the list step runs.
		/// </summary>
		public void Clear()
		{
			_downloadedMD5ForMD5File = null;
			_downloadedMD5List = null;
			_lastDataFilesDownloadTime = DateTime.MinValue;
			ByteWaitForDownload = 0;
			ByteDownloaded = 0;
			WaitForDownloadList.Clear();

			State = StateId.Inited;
			ErrCode = ErrorCode.None;

			_cancelAllCorutine = false;
			_stopedDownloadThread = 0;

			_corutineList.Clear();
			_corutineList2Remove.Clear();
		}

		
		/// <summary>
		/// Always returns true; any failure appears later in ErrCode.
		/// </summary>
		public bool StartDownload()
		{
		    Clear();
		    
		    StartDownloadMD5ForMD5File();
			return true;
		}

		
		private void StartDownloadMD5ForMD5File()
		{
			// Step 1 downloads the remote hash of FileMD5List.json and compares it with the hash
			// of the local copy.
			State = StateId.DownloadMD5ForMD5File;

			var url = String.Format("{0}/{1}", _downloadUrl, MD5ForMD5FileName);
			Debug.Log("DownloadMD5ForMD5File url=" + url);

			var coroutine = StartDownloadFile(url, 0, (www) => 
			{
				// The iterator also ends on a WWW error, possibly before isDone, so each callback
				// checks the outcome itself.
				if(www.isDone == false)
				{
					ErrCode = ErrorCode.DownloadMD5ForMD5FileFail;
					return;
				}

				if (String.IsNullOrEmpty(www.text))
				{
					Debug.LogError("_downloadedMD5ForMD5File is IsNullOrEmpty");
					ErrCode = ErrorCode.DownloadMD5ForMD5FileFail;

					return;
				}

				_downloadedMD5ForMD5File = www.text;
				Debug.Log(String.Format("_downloadedMD5ForMD5File = {0}", _downloadedMD5ForMD5File));;

				// CreateMD5FromFile yields uppercase hex, or an empty string when no local list
				// exists, so the comparison ignores case and a missing file never matches the
				// non-empty remote text. Any extra character in the remote text, such as a
				// trailing newline, also makes it differ, which leads to the full list download.
				var md5 = CreateMD5FromFile(DownloadMD5FilePath);
				if (String.Compare(_downloadedMD5ForMD5File, md5, true) == 0)
				{
					State = StateId.DataUpdateComplete;
				}
				else
				{
					// Deferred to the next Tick because this callback runs inside the loop in Tick
					// over _corutineList, and the next step adds to that list.
					ExecNextTick(()=>StartDownloadMD5ListFile());
				}

			});
			_corutineList.Add(coroutine);
		}

		private void StartDownloadMD5ListFile()
		{
			// Step 2 fetches the remote list and works out which local files to delete and which
			// to download.
			State = StateId.DownloadMD5ListFile;

			var url = String.Format("{0}/{1}", _downloadUrl, MD5FileName);
			Debug.Log("StartDownloadMD5ListFile url=" + url);

			var coroutine = StartDownloadFile(url, 0, (www) => 
			{
				if(www.isDone == false)
				{
					ErrCode = ErrorCode.DownloadMD5ListFileFail;
					return;
				}

				if (String.IsNullOrEmpty(www.text))
				{
					Debug.LogError("_downloadedMD5File is IsNullOrEmpty");
					ErrCode = ErrorCode.DownloadMD5ListFileFail;
					return;
				}

				var downloadedMD5File = www.text;
				Debug.Log(String.Format("_downloadedMD5File.length = {0}", downloadedMD5File.Length));

				try
				{
					_downloadedMD5List =  new Dictionary<string, KeyValuePair<string, long>>();
					// The JSON is a list of {Key: path, Value: {Key: md5, Value: size}} objects,
					// the form Newtonsoft uses for KeyValuePair. A repeated path makes Add throw,
					// which is reported as DownloadMD5ListFileFail.
					var fileMD5List = JsonConvert.DeserializeObject<List<KeyValuePair<string, KeyValuePair<string, long>>>>(downloadedMD5File);
					foreach (var fileMD5Pair in fileMD5List)
					{
						_downloadedMD5List.Add(fileMD5Pair.Key, fileMD5Pair.Value);
					}
				}
				catch (Exception exc)
				{
					Debug.LogError("DownloadMD5ListFile DeserializeObject fail");
					Debug.LogError(exc.ToString());
					ErrCode = ErrorCode.DownloadMD5ListFileFail;
					return;
				}

				// Rescans DataRoot so that MD5Dict reflects the files actually on disk, and
				// rewrites the local list file.
				UpdateMD5ListFile(true);
				
				
				
				// Local files that the remote list lacks are deleted. Their entries stay in
				// MD5Dict but no longer matter, since only remote paths are queued below.
				foreach(var item in MD5Dict)
				{
					KeyValuePair<string, long> md5Pair;

					if(_downloadedMD5List.TryGetValue(item.Key, out md5Pair) == false)
					{
						
						var filePath = DownloadDataRootPath + item.Key;
						File.Delete(filePath);
						Debug.Log("LavaDownloadManager Delete " + filePath);
					}
				}

				
				ByteWaitForDownload = 0;
				WaitForDownloadList.Clear();

				// Queues a path when it is missing locally or its hash differs, ignoring case. For
				// example, remote {a:(h1,100), b:(h2,50)} against local {a:(h1,100)} queues only b
				// and sets ByteWaitForDownload to 50.
				foreach(var item in _downloadedMD5List)
				{
					KeyValuePair<string, long> md5Pair;
					var findFile = MD5Dict.TryGetValue(item.Key, out md5Pair);
					if(findFile == false)
					{
						ByteWaitForDownload += item.Value.Value;
						WaitForDownloadList.Add(item.Key);
					}
					else if (String.Compare (item.Value.Key, md5Pair.Key, true) != 0) 
					{
						ByteWaitForDownload += item.Value.Value;
						WaitForDownloadList.Add(item.Key);
					}
				}

				if (WaitForDownloadList.Count == 0)
				{
					State = StateId.DataUpdateComplete;
				}
				else
				{
					// Waits here until the caller calls StartDownloadDataFiles.
					State = StateId.WaitForStartDownLoadDataFiles;
					
				}

			});
			_corutineList.Add(coroutine);
		}

		public void StartDownloadDataFiles()
		{		
			// Step 3 is started by the caller and is ignored, with an error log, unless the list
			// step left State at WaitForStartDownLoadDataFiles.
			if (State != StateId.WaitForStartDownLoadDataFiles)
			{
				Debug.LogError("StartDownloadDataFiles State error " + State.ToString());			
				return;
			}

			
			

			
			// Compares the ClientVersion.txt already in DataRoot with the running client's
			// version; a missing file gives null, which counts as different.
			if (string.Compare (Instance.GetDownloadClientVersion (), GameClient.instance.preferences.ClientVersion) == 0) 
			{
				
				var containClientInfo = WaitForDownloadList.Exists(elem => elem == "ClientVersion.txt");
				var containUrlInfo = WaitForDownloadList.Exists(elem => elem == "RedownloadURLInfo.txt");
				if(containClientInfo == true)
				{
					// When the versions match and ClientVersion.txt is queued, the queue is cut
					// down to ClientVersion.txt and RedownloadURLInfo.txt.
					WaitForDownloadList.Clear();
					WaitForDownloadList.Add("ClientVersion.txt");
					WaitForDownloadList.Add("RedownloadURLInfo.txt");
				}
			}
			else
			{
				
				var containClientInfo = WaitForDownloadList.Exists(elem => elem == "ClientVersion.txt");
				var containUrlInfo = WaitForDownloadList.Exists(elem => elem == "RedownloadURLInfo.txt");
				// When the versions differ, the full queue is downloaded only if one of those two
				// files is in it; otherwise the run is marked complete with nothing fetched.
				if(containClientInfo || containUrlInfo)
				{
					
				}
				else
				{
					State = StateId.DataUpdateComplete;
					return;
				}
			}

			State = StateId.DownLoadDataFiles;

			ByteDownloaded = 0;          
			_lastDataFilesDownloadTime = DateTime.Now;

			// Each call starts one chain. If the queue holds fewer files than there are chains,
			// the extra chains end at once and still count toward completion: with one file and
			// two chains, chain 2 ends (count 1), chain 1 saves the file, finds the queue empty on
			// the next Tick and ends (count 2).
			for (int i = 0; i < DownloadThreadCount; ++i)
			{
				StartDownloadOneDataFile();
			}

			// Increments the persisted download counter once per started data download.
			UpdateDwonloadSeq ();
		}

		/// <summary>
		/// Keeps a run counter in DwonloadSeq.txt. A missing file gives 1, numeric text gives the
		/// next number ("7" becomes "8"), and anything else resets it to 1.
		/// </summary>
		public void UpdateDwonloadSeq() {
			string dwonloadSeqPath = Utils.GetFilePersistentPath("DwonloadSeq.txt");
			string dwonloadSeqStr = null;
			if (!File.Exists(dwonloadSeqPath))
			{
				dwonloadSeqStr = "1";
			}
			else
			{
				dwonloadSeqStr = File.ReadAllText(dwonloadSeqPath);
				int num = 0;
				if (Int32.TryParse(dwonloadSeqStr, out num))
				{
					num++;
				}
				else
				{
					num = 1;
				}
				dwonloadSeqStr = num.ToString();
			}
			File.WriteAllText(dwonloadSeqPath, dwonloadSeqStr);
		}

		/// <summary>
		/// Creates the counter with 1 if it is missing. Int32.Parse throws on non-numeric text,
		/// whereas UpdateDwonloadSeq resets such text to 1.
		/// </summary>
		public int GetDwonloadSeq() {
			string dwonloadSeqPath = Utils.GetFilePersistentPath("DwonloadSeq.txt");
			if (!File.Exists(dwonloadSeqPath))
			{
				UpdateDwonloadSeq ();
			}
			string text = File.ReadAllText(dwonloadSeqPath);
			return Int32.Parse(text);
		}

		/// <summary>
		/// Returns KB/s since the previous call and moves the baseline to now, so the caller's
		/// polling interval is the averaging window. For example, 512,000 more bytes over 2 s gives
		/// 512000 / 1024 / 2 = 250. Returns 0 before data files start downloading.
		/// </summary>
		public float GetDataFilesDownLoadSpeed()
		{
			if (_lastDataFilesDownloadTime == DateTime.MinValue)
			{
				return 0;
			}

			var byteDownloadedNow = ByteDownloaded + ByteDownloading;
			var timeNow = DateTime.Now;
			float deltaDownloadedByte = byteDownloadedNow - _lastByteDownloaded;
			float deltaTime = (float)(timeNow - _lastDataFilesDownloadTime).TotalMilliseconds / 1000;

			_lastByteDownloaded = byteDownloadedNow;
			_lastDataFilesDownloadTime = timeNow;

			
			// Clamped at 0 because the in-flight estimate can drop between calls, which makes the
			// byte delta negative.
			return Math.Max((deltaDownloadedByte / 1024) / deltaTime, 0);
		}

		/// <summary>
		/// Runs one step of a chain: it takes a file, downloads and saves it, then schedules the
		/// next step. An empty queue ends the chain.
		/// </summary>
		private void StartDownloadOneDataFile()
		{
			var fileName = GetFileForDownload();
			if (!string.IsNullOrEmpty(fileName))
			{
				var url = String.Format("{0}/DataRoot/{1}", _downloadUrl, fileName);
				Debug.Log("StartDownloadDataFiles " + url);

				// The size from the remote list feeds the ByteDownloading estimate.
				var coroutine = StartDownloadFile(url, _downloadedMD5List[fileName].Value, (www) =>
				{
					if(www.isDone == false)
					{
						ErrCode = ErrorCode.DownloadDataFilesFail;
						// Every failure path sets the error, makes Tick drop all pending iterators
						// and ends this chain; because the error is set, OnDownloadThreadEnd skips
						// completion.
						CancelAllCorutine();
						OnDownloadThreadEnd();
						return;
					}

					if(www.bytes == null || www.bytes.Length == 0)
					{
						Debug.LogError("www.bytes is IsNullOrEmpty " + fileName);
						ErrCode = ErrorCode.DownloadDataFilesFail;
						CancelAllCorutine();
						OnDownloadThreadEnd();
						return;
					}

					var filePath = DownloadDataRootPath + fileName;
					try
					{
						// Paths come from the remote list, so a name such as "../x" that resolves
						// outside DataRoot is rejected and reported as a failed save.
						if (!IsInsideDownloadDataRoot(filePath))
						{
							throw new IOException("File path is outside the data root: " + fileName);
						}
                        
						// Creates any nested folders needed by paths such as "a/b/c.dat".
						Utils.PrepareDirectory(Path.GetDirectoryName(filePath));
						
						File.WriteAllBytes(filePath, www.bytes);
					}
					catch(Exception exc)
					{
						Debug.LogError("Save download file fail "+ filePath);
						Debug.LogError(exc.ToString());
						ErrCode = ErrorCode.DownloadDataFilesFail;
						CancelAllCorutine();
						OnDownloadThreadEnd();
						return;
					}

					
					ByteDownloaded += www.bytes.Length;
					// Deferred like the other follow-ups, so the new iterator is not added while
					// Tick enumerates _corutineList.
					ExecNextTick(()=>StartDownloadOneDataFile());
				});
				_corutineList.Add(coroutine);
			}
			else
			{
				OnDownloadThreadEnd();
			}
		}

		/// <summary>
		/// Compares full paths. The trailing separator stops a sibling such as "/p/DataRootOld/a"
		/// from matching the root "/p/DataRoot", and the prefix test is ordinal and case-sensitive.
		/// </summary>
		private bool IsInsideDownloadDataRoot(string filePath)
		{
			var root = Path.GetFullPath(DownloadDataRootPath);
			if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
			{
				root += Path.DirectorySeparatorChar;
			}
			var fullPath = Path.GetFullPath(filePath);
			return fullPath.StartsWith(root, StringComparison.Ordinal);
		}

		/// <summary>
		/// Called once for each chain that ends. When every chain has ended without error, it
		/// rewrites the local list so the next StartDownload compares against the new files. It
		/// also nulls MD5Dict so GetConfigFileMD5 reloads from that file.
		/// </summary>
		private void OnDownloadThreadEnd()
		{
			_stopedDownloadThread+=1;
			
			if (ErrCode != ErrorCode.None)
			{
				Debug.LogError("OnDownloadThreadEnd download end with errcode " + ErrCode.ToString());
				return;
			}
			if (_stopedDownloadThread == DownloadThreadCount)
			{
				UpdateMD5ListFile(true);
				MD5Dict = null;
				State = StateId.DataUpdateComplete;
				
				SDKManager.instance.SpecialiCloudProcess();
			}		
		}
		
        /// <summary>
        /// Takes from the end of the list, so files are fetched in reverse list order; null means
        /// the queue is empty.
        /// </summary>
        public String GetFileForDownload()
		{
			if (WaitForDownloadList.Count == 0)
			{
				return null;
			}
			var file = WaitForDownloadList[WaitForDownloadList.Count-1];
			WaitForDownloadList.RemoveAt(WaitForDownloadList.Count-1);

			return file;
		}

		/// <summary>
		/// Iterator that Tick steps once per call. It polls the WWW until the request finishes or
		/// reports an error, then hands the WWW to onComplete whether or not it succeeded. For
		/// example, size 1,000,000 at progress 0.25 sets ByteDownloading to 250,000.
		/// </summary>
		System.Collections.IEnumerator StartDownloadFile(string url, long downloadFileSize, Action<WWW> onComplete)
		{
			WWW www = new WWW(url);
			
			
			
			while (!www.isDone && string.IsNullOrEmpty(www.error))
			{
				
				ByteDownloading = (long)(downloadFileSize * www.progress);
				yield return null;
			}

			
			
			if(String.IsNullOrEmpty(www.error) == false)
			{
				Debug.LogError (www.error);
			}

			ByteDownloading -= www.bytesDownloaded;
			
			if(onComplete != null)
			{
				onComplete(www);
			}
		}

		
		
		/// <summary>
		/// Runs separately from the data update: fetches and parses the server list and sets State
		/// to DownloadServerListOk on success.
		/// </summary>
		public void StartDownloadServerList()
		{
			State = StateId.DownloadServerList;

			var url = GameClient.instance.preferences.ServerListUrl.Replace("\\", "/");
			Debug.Log("StartDownloadServerList " + url);

			var coroutine = StartDownloadFile(url, 0, (www) => 
			{
				if(www.isDone == false)
				{
					ErrCode = ErrorCode.DownloadServerListFail;
					return;
				}

				if(String.IsNullOrEmpty(www.text))
				{
					Debug.LogError("downloadedServerList is IsNullOrEmpty");
					ErrCode = ErrorCode.DownloadServerListFail;
					return;
				}

				var downloadedServerListString = www.text;
				try
				{
					// A JSON null for ServerItemList makes the count log throw, which the catch
					// reports as DownloadServerListFail.
					DownloadedServerListInfo = JsonConvert.DeserializeObject<ServerListInfo> (downloadedServerListString);
					Debug.Log(String.Format("DownloadedServerListInfo.ServerItemList.Count = {0}", 
                                             DownloadedServerListInfo.ServerItemList.Count));
				}
				catch (Exception exc)
				{
					Debug.LogError("DownloadedServerList DeserializeObject fail");
					Debug.LogError(exc.ToString());
					ErrCode = ErrorCode.DownloadServerListFail;
					return;
				}

				State = StateId.DownloadServerListOk;
			});
			_corutineList.Add(coroutine);
		}

		
		/// <summary>
		/// Linear search by id; returns null before the list is downloaded or when no entry
		/// matches.
		/// </summary>
		internal ServerListItem GetServerListItem(int loginServerId)
		{
			if (DownloadedServerListInfo == null)
			{
				return null;
			}

			foreach (var item in DownloadedServerListInfo.ServerItemList)
			{
				if (item.ServerId == loginServerId)
				{
					return item;
				}
			}

			return null;
		}

		
		/// <summary>
		/// Expects the server list to be downloaded already. With several entries it picks at
		/// random among the OpenedNew ones, and falls back to the first entry when none is
		/// OpenedNew.
		/// </summary>
		internal ServerListItem GetRecommendServerListItem()
		{
			if (DownloadedServerListInfo.ServerItemList.Count == 0)
			{
				return null;
			}

			
			if (DownloadedServerListInfo.ServerItemList.Count == 1)
			{
				return DownloadedServerListInfo.ServerItemList[0];
			}

			
			List<ServerListItem> onlineServerItems = new List<ServerListItem>();
			foreach (var item in DownloadedServerListInfo.ServerItemList)
			{
				if (item.State == ServerListItem.ServerListItemState.OpenedNew)
				{
					onlineServerItems.Add(item);
				}
			}

			if (onlineServerItems.Count == 0)
			{
				return DownloadedServerListInfo.ServerItemList[0];
			}

			// Seeded from the low 32 bits of the current tick count.
			var index = new System.Random((int)DateTime.Now.Ticks).Next(onlineServerItems.Count);
			return onlineServerItems[index];
		}

		
		public string GetCommonServerListAnnouncement()
		{
			if (DownloadedServerListInfo == null)
			{
				return null;
			}

			return DownloadedServerListInfo.CommonServerAnnouncement;
		}

		private void CancelAllCorutine()
		{
			_cancelAllCorutine = true;
		}

		protected void ExecNextTick(Action action)
		{
			_execNextTick += action;
		}

		/// <summary>
		/// Runs the queued actions first, then steps each pending iterator once.
		/// </summary>
		public void Tick()
		{
			if(_execNextTick != null)
			{
				// The queue is copied and emptied before it runs, so actions queued during this
				// Tick wait for the next one.
				var deepClone = _execNextTick.Clone() as Action;
				_execNextTick = null;
				deepClone();
			}

			foreach(var item in _corutineList)
			{
				// A failure in an earlier iterator's callback stops the remaining iterators from
				// being stepped this Tick.
				if (_cancelAllCorutine == true)
				{
					break;
				}
				if (item.MoveNext() == false)
				{
					_corutineList2Remove.Add(item);
				}
			}

			foreach(var item in _corutineList2Remove)
			{
				_corutineList.Remove(item);
			}
			_corutineList2Remove.Clear();

			// Drops every pending iterator after a failure and clears the flag for later runs.
			if(_cancelAllCorutine == true)
			{
				_corutineList.Clear();
				_cancelAllCorutine = false;
			}
		}

		
		/// <summary>
		/// Rescans DataRoot, rebuilds MD5Dict and writes the list file in the same JSON form as the
		/// remote list.
		/// </summary>
		public void UpdateMD5ListFile(bool inDownloadPath=false)
		{
			String rootPath = null;
			rootPath = DataRootPath;
			
			
			var dataRootFiles = Directory.GetFiles(rootPath, "*", SearchOption.AllDirectories);

			List<string> dataFilesList = new List<string>();
			foreach (var filePath in dataRootFiles)
			{				
				
				if(filePath.EndsWith(".meta"))
				{
					continue;
				}
				
				dataFilesList.Add(filePath.Replace("\\", "/"));
			}
			var md5List = CreateMD5FromFileList(dataFilesList);

			Dictionary<string, KeyValuePair<string, long>> fileMD5Dict = new Dictionary<string, KeyValuePair<string, long>>();
			for (int i = 0; i < dataFilesList.Count; ++i)
			{
				var filePath = dataFilesList[i];
				var md5 = md5List[i];
				// Keys are paths relative to DataRoot, after backslashes have been turned into
				// "/".
				var strippedFilePath = filePath.Replace(rootPath, string.Empty);
				var fileMD5Pair = new KeyValuePair<string, long>(md5, new FileInfo(filePath).Length);

				fileMD5Dict.Add(strippedFilePath, fileMD5Pair);

			}

			MD5Dict = fileMD5Dict;
			
			List<KeyValuePair<string, KeyValuePair<string, long>>> MD5DictList = new List<KeyValuePair<string, KeyValuePair<string, long>>>();
			foreach(var item in fileMD5Dict)
			{
				MD5DictList.Add(new KeyValuePair<string, KeyValuePair<string, long>>(item.Key, item.Value));
			}
			// An ordinal sort by path makes the output order independent of dictionary order.
			MD5DictList.Sort((KeyValuePair<string, KeyValuePair<string, long>> e1, KeyValuePair<string, KeyValuePair<string, long>> e2) => String.CompareOrdinal(e1.Key, e2.Key));

			var jsonConfigString = JsonConvert.SerializeObject(MD5DictList, Newtonsoft.Json.Formatting.Indented);
			// Line endings are forced to "\n" so the file's bytes, and the hash that
			// StartDownloadMD5ForMD5File takes of them, do not depend on the platform's newline.
			jsonConfigString = jsonConfigString.Replace("\r\n", "\n");

			if(inDownloadPath)
			{
			    File.WriteAllText(DownloadMD5FilePath, jsonConfigString);
			}
			else
			{
				File.WriteAllText(MD5FilePath, jsonConfigString);
			}
			
			Debug.Log("UpdateMD5ListFile complete");
		}

		
		/// <summary>
		/// Returns one hash per input path in the same order, with an empty string for a missing
		/// file so indices stay aligned. Hashes are uppercase hex without dashes, so BitConverter's
		/// "0A-1B" becomes "0A1B".
		/// </summary>
		public static List<String> CreateMD5FromFileList(List<string> fileList)
		{
			List<String> md5List = new List<string>();
			var md5CryptoServiceProvider = new System.Security.Cryptography.MD5CryptoServiceProvider();

			foreach (var filePath in fileList)
			{
				if (File.Exists(filePath) == false)
				{
					md5List.Add(String.Empty);
				}
				else
				{
					var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
					var md5 = md5CryptoServiceProvider.ComputeHash(fileStream);
					fileStream.Close();

					var md5String = BitConverter.ToString(md5).Replace("-", String.Empty);
					md5List.Add(md5String);
				}
			}

			return md5List;
		}

		
		/// <summary>
		/// Uses the same format as CreateMD5FromFileList for a single file; returns an empty string
		/// when the file does not exist.
		/// </summary>
		public static String CreateMD5FromFile(string filePath)
		{
			var md5CryptoServiceProvider = new System.Security.Cryptography.MD5CryptoServiceProvider();

			if (File.Exists(filePath) == false)
			{
				return String.Empty;
			}
			
			var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
			var md5 = md5CryptoServiceProvider.ComputeHash(fileStream);
			fileStream.Close();

			var md5String = BitConverter.ToString(md5).Replace("-", String.Empty);
			return md5String;
		}

		/// <summary>
		/// Returns the hash stored for a relative path, or null if the path is unknown. MD5Dict is
		/// loaded from the local list file on first use; with no file an empty dictionary is used,
		/// and a repeated path in the file makes Add throw here.
		/// </summary>
		public string GetConfigFileMD5(string fileName)
		{
			if(MD5Dict == null)
			{
				if(File.Exists(MD5FilePath))
				{
					MD5Dict = new Dictionary<string, KeyValuePair<string, long>>();
					var jsonString = File.ReadAllText(MD5FilePath);
					var jsonObject = JsonConvert.DeserializeObject<List<KeyValuePair<string, KeyValuePair<string, long>>>>(jsonString);
					foreach(var keyValuePair in jsonObject)
					{
						MD5Dict.Add(keyValuePair.Key, keyValuePair.Value);
					}
				}
				else
				{
					MD5Dict = new Dictionary<string, KeyValuePair<string, long>>();
				}
			}

			KeyValuePair<string,long> md5KeyValue;
			if(MD5Dict.TryGetValue(fileName, out md5KeyValue))
			{
				return md5KeyValue.Key;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Returns the file's raw text, including any trailing newline, or null when the file is
		/// missing; StartDownloadDataFiles compares this text directly with the client version.
		/// </summary>
		internal string GetDownloadClientVersion()
		{
			var path = DownloadDataRootPath + "ClientVersion.txt";
			if (File.Exists(path))
			{
				return File.ReadAllText(path);
			}
			else
			{
				return null;
			}
		}

		internal string GetDownloadClientVersionSeq()
		{
			var path = DownloadDataRootPath + "ClientVersionSeq.txt";
			if (File.Exists(path))
			{
				return File.ReadAllText(path);
			}
			else
			{
				return null;
			}
		}
	}
}
