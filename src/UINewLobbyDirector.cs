/*
 * Runs the online lobby screen: it connects to the saved server region, shows a paged list of
 * rooms filtered by name, and lets the player create a room, join the selected one or join a
 * random one. Update polls the network client every frame, refreshing the signal meter every 3
 * seconds and the room rows about once a second. Room rows are a pool of widgets in
 * mGoRoomInfoList, grown or trimmed to match the current page in mRoomInfoList. Create and join
 * requests show the loading canvas and start a 20-second timeout that disconnects unless
 * StopRoomExcuteTimeOut is called first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene singleton: Awake publishes this object in mInstance and OnDestroy sets it back to null.
/// </summary>
public class UINewLobbyDirector : MonoBehaviour
{
	public static UINewLobbyDirector mInstance;

	public GameObject mGoRoomGrid;

	private RectTransform mRectTransform;

	/// <summary>
	/// Rooms on the current page, a slice of mTmpRoomInfoList; UpdateChosenRoomInfo searches only
	/// this list.
	/// </summary>
	private List<RoomInfo> mRoomInfoList = new List<RoomInfo>();

	private List<RoomInfo> mTmpRoomInfoList = new List<RoomInfo>();

	/// <summary>
	/// Pooled row widgets; widget i always displays mRoomInfoList[i] after a refresh.
	/// </summary>
	private List<GameObject> mGoRoomInfoList = new List<GameObject>();

	/// <summary>
	/// Holds surplus widgets so they can be removed from mGoRoomInfoList without changing that list
	/// while iterating it.
	/// </summary>
	private List<GameObject> mGoToDestoryRoomInfoList = new List<GameObject>();

	private const int mCellSize = 70;

	private int mRoomPlayerNum = 10;

	public string mCurrentSelectRoomName = String.Empty;

	private float mOpTimeForUpdateRoomInfoList;

	/// <summary>
	/// 1-based page index, clamped into 1..mAllPageNum by every refresh that finds at least one
	/// room.
	/// </summary>
	private int mCurrentPage = 1;

	private int mAllPageNum = 1;

	/// <summary>
	/// Rows per page; 250 rooms give 3 pages, the last holding 50.
	/// </summary>
	private int ROOMNUMPERPAGE = 100;

	private static float OPIntervalForUpdateRoomInfoList = 1f;

	public GameObject mGoRoomListCanvas;

	public GameObject mGoCreateRoomCanvas;

	public GameObject mGoDialogCanvas;

	public GameObject mGoLoadingCanvas;

	public GameObject mGoWaiting;

	private Text mText;

	private float mWaitingTime = 0;

	public GameObject mRoomScrollview;

	public GameObject mGoRoomWidget;

	public GameObject mRoomNameToCreate;

	public Text mMaxPlayersToCreate;

	/// <summary>
	/// Set by UpdateChosenRoomInfo; while it is null, JoinRoom skips the closed and full checks.
	/// </summary>
	public RoomInfo mCurrentSelectRoomInfo;

	public Text mGoFilterRoomName;

	public Text mGoServerRegion;

	public Text mGoRoomPageInfo;

	public Image mGoSinalImg;

	public Image mGoUnSinalImg;

	public Text mGoPlayTime;

	public GameObject mGoButtonSet;

	private float mOpTimeForCheckSignal;

	private int mPlayTime = 30;

	private int MINPLAYTIME = 30;

	private int MAXPLAYTIME = 60;

	private int MAXPLAYERNUM = 10;

	private float OPIntervalForCheckSignal = 3f;

	private void Awake()
	{
		mInstance = this;
	}

	void Start()
	{

		HeyzapManager.mInstance.ShowInterstitialAd(50);

		InitLobbyData();
		mRectTransform = mGoRoomGrid.gameObject.GetComponent<RectTransform>();

	}

	/// <summary>
	/// Saves the typed name upper-cased as the default room name; an empty field saves nothing, so
	/// the last saved name stays.
	/// </summary>
	public void RoomNameChanged()
	{
		if (mRoomNameToCreate.GetComponent<InputField>().text != String.Empty)
		{
			UserdataController.SetDefaultRoomName(mRoomNameToCreate.GetComponent<InputField>().text.ToUpper());
		}
	}

	private void RoomGridRsetTopBottom()
	{
		mRectTransform.offsetMax = new Vector2(0, 0);
		mRectTransform.offsetMin = new Vector2(1, 1*mCellSize+348);
	}

	/// <summary>
	/// Raises the grid's bottom offset by one row height; called once for each widget destroyed
	/// when a page shrinks.
	/// </summary>
	private void RoomGridRsetBottom()
	{
		mRectTransform.offsetMin = new Vector2(mRectTransform.offsetMin.x, mRectTransform.offsetMin.y + mCellSize);
	}

	/// <summary>
	/// The saved room time is kept in seconds, so 2700 becomes 45 minutes here; CreateRoom saves it
	/// back multiplied by 60.
	/// </summary>
	private void InitLobbyData()
	{
		JBServerRegion region = UserdataController.GetDefaultServer();
		if (JBNetworkKit.mInstance.NeedSwitchServer(region)) { }
		// A stored DEFAULT region, or none stored yet ((JBServerRegion)255), is shown and connected
		// as US; only the local copy changes, the saved setting is left as it was.
		if (region == JBServerRegion.DEFAULT || region == (JBServerRegion)255)
		{
			mGoServerRegion.text = JBServerRegion.US.ToString().ToUpper();
			region = JBServerRegion.US;
		}
		else
		{
			mGoServerRegion.text = region.ToString().ToUpper();
		}
		ChangeRegionColor(region);
		JBNetworkKit.mInstance.SwitchServerRegion(region);

		mRoomNameToCreate.GetComponent<InputField>().text = UserdataController.GetDefaultRoomName();
		mPlayTime = UserdataController.GetDefaultRoomTime()/60;
		mGoPlayTime.text = mPlayTime.ToString();

		mRoomPlayerNum = UserdataController.GetRoomPlayerNum();
		mMaxPlayersToCreate.text = mRoomPlayerNum.ToString();

		mText = mGoWaiting.GetComponent<Text>();
	}

	/// <summary>
	/// Both timers advance every frame, but the signal meter acts only every 3 seconds and the room
	/// list only after its own 1-second interval.
	/// </summary>
	void Update()
	{
		mOpTimeForCheckSignal += Time.deltaTime;

		if (mOpTimeForCheckSignal >= OPIntervalForCheckSignal)
		{
			mOpTimeForCheckSignal = 0.0f;
			UpdateSignal();
		}
		UpdateRoomInfoList();
		UpdateWaitingInfo();
	}

	/// <summary>
	/// While disconnected, about once a second the waiting label steps through zero to three
	/// trailing dots; any other label text is left unchanged. The button set is shown only while
	/// inside the lobby.
	/// </summary>
	private void UpdateWaitingInfo()
	{
		if (!PhotonNetwork.connected)
		{
			if (!mGoWaiting.activeSelf)
			{
				mGoWaiting.SetActive(true);
			}
			mWaitingTime += Time.deltaTime;
			if (mWaitingTime > 1)
			{
				mWaitingTime = 0;
				if (mText.text == "please waiting")
				{
					mText.text = "please waiting.";
				}
				else if (mText.text == "please waiting.")
				{
					mText.text = "please waiting..";
				}
				else if (mText.text == "please waiting..")
				{
					mText.text = "please waiting...";
				}
				else if (mText.text == "please waiting...")
				{
					mText.text = "please waiting";
				}
			}
		}
		else
		{
			if (mGoWaiting.activeSelf)
			{
				mGoWaiting.SetActive(false);
			}
		}
		mGoButtonSet.SetActive(PhotonNetwork.insideLobby);
	}

	/// <summary>
	/// Steps: filter rooms, count pages, clamp the page, slice out the page, resize the widget
	/// pool, then fill each widget.
	/// </summary>
	private void UpdateRoomInfoList()
	{
		mOpTimeForUpdateRoomInfoList += Time.deltaTime;

		if (mOpTimeForUpdateRoomInfoList > OPIntervalForUpdateRoomInfoList)
		{
			mOpTimeForUpdateRoomInfoList = 0f;
			mTmpRoomInfoList.Clear();
			// The filter is upper-cased to match the upper-cased names CreateRoom sends; the
			// substring match itself is case-sensitive.
			if (mGoFilterRoomName.text == String.Empty)
			{
				mTmpRoomInfoList.AddRange(PhotonNetwork.GetRoomList());
			}
			else
			{
				foreach (RoomInfo ri in PhotonNetwork.GetRoomList())
				{
					if (ri.name.Contains(mGoFilterRoomName.text.ToUpper()))
					{
						mTmpRoomInfoList.Add(ri);
					}
				}
			}

			int totalRoomNum = mTmpRoomInfoList.Count;

			// With no matches every widget is destroyed and the method returns early, so
			// mAllPageNum and the page label keep their previous values.
			if (totalRoomNum < 1)
			{
				foreach (GameObject go in mGoRoomInfoList)
				{
					Destroy(go);
				}
				mGoRoomInfoList.Clear();
				return;
			}

			// Ceiling division: 250 rooms give pageNum 2, remainder 50, so mAllPageNum is 3;
			// exactly 200 gives 2.
			int pageNum = totalRoomNum / ROOMNUMPERPAGE;
			int roomNum = totalRoomNum % ROOMNUMPERPAGE;
			if (roomNum == 0)
			{
				mAllPageNum = pageNum;
			}
			else
			{
				mAllPageNum = pageNum + 1;
			}
			if (mCurrentPage < 1)
			{
				mCurrentPage = 1;
			}
			else if (mCurrentPage > mAllPageNum)
			{
				mCurrentPage = mAllPageNum;
			}
			mRoomInfoList.Clear();
			// Rooms after the earlier pages, capped at a full page: for 250 rooms on page 3 this
			// is 250 - 200 = 50, so GetRange(200, 50).
			int roomNumThisPage = mTmpRoomInfoList.Count - ((mCurrentPage - 1) * ROOMNUMPERPAGE);
			roomNumThisPage = roomNumThisPage >= ROOMNUMPERPAGE ? ROOMNUMPERPAGE : roomNumThisPage;
			mRoomInfoList = mTmpRoomInfoList.GetRange((mCurrentPage - 1) * ROOMNUMPERPAGE, roomNumThisPage);

			int roomInfoNum = mRoomInfoList.Count;

			int goRoomInfoListNum = mGoRoomInfoList.Count;

			// Trims from the end so widget indexes keep matching mRoomInfoList indexes.
			if (goRoomInfoListNum > roomInfoNum)
			{
				mGoToDestoryRoomInfoList.Clear();
				for (int i = roomInfoNum; i < goRoomInfoListNum; i++)
				{
					mGoToDestoryRoomInfoList.Add(mGoRoomInfoList[i]);
				}
				foreach (GameObject go in mGoToDestoryRoomInfoList)
				{
					mGoRoomInfoList.Remove(go);
					Destroy(go);
					RoomGridRsetBottom();
				}
				

			}
			else if (goRoomInfoListNum < roomInfoNum)
			{
				// New widgets join the scroll view's toggle group, so one row is selected at a
				// time, and each adds one row height to the scroll view.
				for (int i = goRoomInfoListNum; i < roomInfoNum; i++)
				{
					GameObject go = Instantiate(mGoRoomWidget);
					go.transform.SetParent(mRoomScrollview.transform);
					go.transform.localScale = Vector3.one;
					go.GetComponent<Toggle>().group = mRoomScrollview.GetComponent<ToggleGroup>();
					mRoomScrollview.GetComponent<RectTransform>().sizeDelta += new Vector2(0f, mCellSize);
					mGoRoomInfoList.Add(go);
				}
			}

			// Every visible widget is rewritten, so a reused widget never shows an earlier room;
			// the creator cast expects a string under that custom property.
			for (int i = 0; i < roomInfoNum; i++)
			{
				GameObject roomwidgetClone = mGoRoomInfoList[i];
				UIRoomInfoPrefab tmpRoomPrefab = roomwidgetClone.GetComponent<UIRoomInfoPrefab>();
				tmpRoomPrefab.mGoCreator.text = (string)mRoomInfoList[i].customProperties["creator"];
				tmpRoomPrefab.mGoRoomName.text = mRoomInfoList[i].name;
				tmpRoomPrefab.mGoPlayerNumInfo.text = mRoomInfoList[i].playerCount + "/" + mRoomInfoList[i].maxPlayers;
				if (!mRoomInfoList[i].open)
				{
					tmpRoomPrefab.mGoRoomJoinable.gameObject.SetActive(true);
				}
				else
				{
					tmpRoomPrefab.mGoRoomJoinable.gameObject.SetActive(false);


				}


			}
			mGoRoomPageInfo.text = mCurrentPage + "/" + mAllPageNum;
		}
	}

	/// <summary>
	/// Resets to page 1 so a new search opens on its first page, then rebuilds without waiting for
	/// the timer.
	/// </summary>
	public void SeachRoomSubmit()
	{
		mCurrentPage = 1;
		UpdateRoomInfoListImmediately();
	}

	/// <summary>
	/// Same steps as the periodic refresh, run at once; here an empty result returns before
	/// touching the widgets, so the previous rows stay on screen.
	/// </summary>
	public void UpdateRoomInfoListImmediately()
	{
		mTmpRoomInfoList.Clear();
		if (mGoFilterRoomName.text == String.Empty)
		{
			mTmpRoomInfoList.AddRange(PhotonNetwork.GetRoomList());
		}
		else
		{
			foreach (RoomInfo ri in PhotonNetwork.GetRoomList())
			{
				if (ri.name.Contains(mGoFilterRoomName.text.ToUpper()))
				{
					mTmpRoomInfoList.Add(ri);
				}
			}
		}

		int totalRoomNum = mTmpRoomInfoList.Count;

		if (totalRoomNum < 1)
		{
			

			return;
		}

		int pageNum = totalRoomNum / ROOMNUMPERPAGE;
		int roomNum = totalRoomNum % ROOMNUMPERPAGE;
		if (roomNum == 0)
		{
			mAllPageNum = pageNum;
		}
		else
		{
			mAllPageNum = pageNum + 1;
		}
		if (mCurrentPage < 1)
		{
			mCurrentPage = 1;
		}
		else if (mCurrentPage > mAllPageNum)
		{
			mCurrentPage = mAllPageNum;
		}
		mRoomInfoList.Clear();
		int roomNumThisPage = mTmpRoomInfoList.Count - ((mCurrentPage - 1) * ROOMNUMPERPAGE);
		roomNumThisPage = roomNumThisPage >= ROOMNUMPERPAGE ? ROOMNUMPERPAGE : roomNumThisPage;
		mRoomInfoList = mTmpRoomInfoList.GetRange((mCurrentPage - 1) * ROOMNUMPERPAGE, roomNumThisPage);

		int roomInfoNum = mRoomInfoList.Count;

		int goRoomInfoListNum = mGoRoomInfoList.Count;

		if (goRoomInfoListNum > roomInfoNum)
		{
			mGoToDestoryRoomInfoList.Clear();
			for (int i = roomInfoNum; i < goRoomInfoListNum; i++)
			{
				mGoToDestoryRoomInfoList.Add(mGoRoomInfoList[i]);
			}
			foreach (GameObject go in mGoToDestoryRoomInfoList)
			{
				mGoRoomInfoList.Remove(go);
				Destroy(go);
				RoomGridRsetBottom();
			}

		}
		else if (goRoomInfoListNum < roomInfoNum)
		{
			for (int i = goRoomInfoListNum; i < roomInfoNum; i++)
			{
				GameObject go = Instantiate(mGoRoomWidget);
				go.transform.SetParent(mRoomScrollview.transform);
				go.transform.localScale = Vector3.one;
				go.GetComponent<Toggle>().group = mRoomScrollview.GetComponent<ToggleGroup>();
				mRoomScrollview.GetComponent<RectTransform>().sizeDelta += new Vector2(0f, mCellSize);
				mGoRoomInfoList.Add(go);
			}
		}


		for (int i = 0; i < roomInfoNum; i++)
		{
			GameObject roomwidgetClone = mGoRoomInfoList[i];
			UIRoomInfoPrefab tmpRoomPrefab = roomwidgetClone.GetComponent<UIRoomInfoPrefab>();
			tmpRoomPrefab.mGoCreator.text = (string)mRoomInfoList[i].customProperties["creator"];
			tmpRoomPrefab.mGoRoomName.text = mRoomInfoList[i].name;
			tmpRoomPrefab.mGoPlayerNumInfo.text = mRoomInfoList[i].playerCount + "/" + mRoomInfoList[i].maxPlayers; 
			if (!mRoomInfoList[i].open)
			{
				tmpRoomPrefab.mGoRoomJoinable.gameObject.SetActive(true);
			}
			else
			{
				tmpRoomPrefab.mGoRoomJoinable.gameObject.SetActive(false);


			}


		}
		mGoRoomPageInfo.text = mCurrentPage + "/" + mAllPageNum;
	}

	private int CheckRoomPlayerNum(int roomPlayerNum)
	{
		if (roomPlayerNum > MAXPLAYERNUM)
		{
			return MAXPLAYERNUM;
		}
		return roomPlayerNum;
	}

	/// <summary>
	/// Clamps into MINPLAYTIME..MAXPLAYTIME: 20 gives 30, 75 gives 60, 45 is unchanged.
	/// </summary>
	private int CheckPlayTime(int playtime)
	{
		if (playtime < MINPLAYTIME)
		{
			return MINPLAYTIME;
		}
		if (playtime > MAXPLAYTIME)
		{
			return MAXPLAYTIME;
		}
		return playtime;
	}

	/// <summary>
	/// Does nothing while disconnected; otherwise saves the play time in seconds and the chosen
	/// count, then requests the room with the count capped by CheckRoomPlayerNum.
	/// </summary>
	public void CreateRoom()
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		if (PhotonNetwork.connected)
		{
			PhotonNetwork.player.name = UserdataController.GetUsername();

			ShowLoadingDialog();

			string roomName = ToolClass.FilterString(mRoomNameToCreate.GetComponent<InputField>().text).ToUpper();
			mRoomPlayerNum = int.Parse(mMaxPlayersToCreate.text);

			UserdataController.SetDefaultRoomTime(CheckPlayTime(mPlayTime) * 60);
			UserdataController.SetRoomPlayerNum(mRoomPlayerNum);

			JBNetworkKit.mInstance.CreateRoom(roomName, true, true, CheckRoomPlayerNum(mRoomPlayerNum));

			StartCoroutine("RoomExcuteTimeOut");
		}
	}

	/// <summary>
	/// If not stopped within 20 seconds, the request counts as failed: the client disconnects and
	/// the loading canvas is hidden.
	/// </summary>
	public IEnumerator RoomExcuteTimeOut()
	{
		yield return new WaitForSeconds(20);
		JBNetworkKit.mInstance.DisconnectPhotonNetwork();
		HideLoadingDialog();
	}

	public void StopRoomExcuteTimeOut()
	{
		// Stops by name, as the coroutines are started by name.
		StopCoroutine("RoomExcuteTimeOut");
	}

	/// <summary>
	/// Needs a connected state and a selected name; a known closed or full room shows a dialog
	/// instead, and without room info the join is sent by name unchecked.
	/// </summary>
	public void JoinRoom()
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		if (JBNetworkKit.mInstance.GetConnectionState() == ConnectionState.Connected)
		{
			PhotonNetwork.player.name = UserdataController.GetUsername();

			if (mCurrentSelectRoomName != String.Empty)
			{
				if (mCurrentSelectRoomInfo != null)
				{
					if (!mCurrentSelectRoomInfo.open)
					{
						ShowDialogOneButton("Room is not joinable!");
					}
					else if (mCurrentSelectRoomInfo.playerCount == mCurrentSelectRoomInfo.maxPlayers)
					{
						ShowDialogOneButton("Room is full!");
					}
					else
					{
						ShowLoadingDialog();
						JBNetworkKit.mInstance.JoinRoom(mCurrentSelectRoomName);
						StartCoroutine("RoomExcuteTimeOut");
					}
				}
				else
				{
					ShowLoadingDialog();
					JBNetworkKit.mInstance.JoinRoom(mCurrentSelectRoomName);
					StartCoroutine("RoomExcuteTimeOut");
				}
			}
		}
	}

	public void JoinRandomRoom()
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		if (JBNetworkKit.mInstance.GetConnectionState() == ConnectionState.Connected)
		{
			PhotonNetwork.player.name = UserdataController.GetUsername();

			ShowLoadingDialog();
			JBNetworkKit.mInstance.JoinRandomRoom();
			StartCoroutine("RoomExcuteTimeOut");
		}
	}

	public void RoomListCreateRoom()
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		mGoRoomListCanvas.SetActive(false);
		mGoCreateRoomCanvas.SetActive(true);
	}

	public void CreateRoomCanvasToRoomListCanvas()
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		mGoRoomListCanvas.SetActive(true);
		mGoCreateRoomCanvas.SetActive(false);
	}

	public void LobbyToHome()
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		ToolClass.LoadLevel("UIHome");
		
	}

	/// <summary>
	/// An enum's GetFields returns one field per member plus the instance value field, so Length -
	/// 2 is the member count minus one. Going back from 0 wraps to maxValue, and a stored value out
	/// of range, such as 255, also lands on maxValue.
	/// </summary>
	public void LastRegion()
	{
		RoomGridRsetTopBottom();
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		int maxValue = typeof(JBServerRegion).GetFields().Length - 2;
		int regionIndex = (int)UserdataController.GetDefaultServer();
		regionIndex--;
		if (regionIndex < 0 || regionIndex > maxValue)
		{
			regionIndex = maxValue;
		}
		UserdataController.SetDefaultServer(regionIndex);
		mGoServerRegion.text = ((JBServerRegion)regionIndex).ToString();
		ChangeRegionColor((JBServerRegion)regionIndex);
		JBNetworkKit.mInstance.SwitchServerRegion((JBServerRegion)regionIndex);
	}

	/// <summary>
	/// Regions without a case keep new Color(), whose channels are all zero, giving transparent
	/// black text.
	/// </summary>
	private void ChangeRegionColor(JBServerRegion region)
	{
		Color regionColor = new Color();
		switch (region)
		{
			case JBServerRegion.ASIA:
				regionColor = ToolClass.ColorWithRgb(238, 173, 14);
				break;
			case JBServerRegion.AU:
				regionColor = ToolClass.ColorWithRgb(0, 205, 0);
				break;
			case JBServerRegion.EU:
				regionColor = ToolClass.ColorWithRgb(30, 144, 225);
				break;
			case JBServerRegion.JP:
				regionColor = ToolClass.ColorWithRgb(255, 20, 147);
				break;
			case JBServerRegion.US:
				regionColor = ToolClass.ColorWithRgb(255, 0, 0);
				break;
			case JBServerRegion.DEFAULT:
				regionColor = ToolClass.ColorWithRgb(255, 0, 0);
				break;
			default:
				break;
		}
		mGoServerRegion.color = regionColor;
	}

	/// <summary>
	/// Stepping past maxValue, or from any out-of-range stored value, wraps to 0.
	/// </summary>
	public void NextRegion()
	{
		RoomGridRsetTopBottom();
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		int maxValue = typeof(JBServerRegion).GetFields().Length - 2;
		int regionIndex = (int)UserdataController.GetDefaultServer();
		regionIndex++;
		if (regionIndex > maxValue || regionIndex < 0)
		{
			regionIndex = 0;
		}
		UserdataController.SetDefaultServer(regionIndex);
		mGoServerRegion.text = ((JBServerRegion)regionIndex).ToString();
		ChangeRegionColor((JBServerRegion)regionIndex);
		JBNetworkKit.mInstance.SwitchServerRegion((JBServerRegion)regionIndex);
	}

	/// <summary>
	/// Paging stays within 1..mAllPageNum and rebuilds the list immediately.
	/// </summary>
	public void NextRoomListPage()
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		if (mCurrentPage < mAllPageNum)
		{
			mCurrentPage++;
			UpdateRoomInfoListImmediately();
		}
	}

	public void LastRoomListPage()
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		if (mCurrentPage > 1)
		{
			mCurrentPage--;
			UpdateRoomInfoListImmediately();
		}
	}

	/// <summary>
	/// Five-minute steps capped at MAXPLAYTIME: 55 becomes 60, and 60 stays 60.
	/// </summary>
	public void AddPlayTime()
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		mPlayTime += 5;
		if (mPlayTime > MAXPLAYTIME)
		{
			mPlayTime = MAXPLAYTIME;
		}
		mGoPlayTime.text = mPlayTime.ToString();
	}

	public void SubPlayTime()
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		mPlayTime -= 5;
		if (mPlayTime < MINPLAYTIME)
		{
			mPlayTime = MINPLAYTIME;
		}
		mGoPlayTime.text = mPlayTime.ToString();
	}

	public void AddRoomPlayerNum()
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		mRoomPlayerNum += 1;
		if (mRoomPlayerNum > MAXPLAYERNUM)
		{
			mRoomPlayerNum = MAXPLAYERNUM;
		}
		mMaxPlayersToCreate.text = mRoomPlayerNum.ToString();
	}

	public void SubRoomPlayerNum()
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		mRoomPlayerNum -= 1;
		if (mRoomPlayerNum < 5)
		{
			mRoomPlayerNum = 5;
		}
		mMaxPlayersToCreate.text = mRoomPlayerNum.ToString();
	}

	public void ShowDialogOneButton(string dialogcontent)
	{
		mGoDialogCanvas.SetActive(true);
		// The message label is found by its child path under the dialog canvas.
		mGoDialogCanvas.transform.Find("GeneralTipNode/Text(tips-general)").GetComponent<Text>().text = dialogcontent;
	}

	public void HideDialogOneButton()
	{
		mGoDialogCanvas.SetActive(false);
	}

	public void ShowLoadingDialog()
	{
		mGoLoadingCanvas.SetActive(true);
	}

	public void HideLoadingDialog()
	{
		mGoLoadingCanvas.SetActive(false);
	}

	/// <summary>
	/// Searches only the current page; without a match mCurrentSelectRoomInfo keeps its old value,
	/// and with duplicate names the last match wins.
	/// </summary>
	public void UpdateChosenRoomInfo()
	{
		for (int i = 0; i < mRoomInfoList.Count; i++)
		{
			if (mRoomInfoList[i].name == mCurrentSelectRoomName)
			{
				mCurrentSelectRoomInfo = mRoomInfoList[i];
			}
		}
	}

	/// <summary>
	/// Ping to fill: 500 ms or more gives 0.2, 300-499 gives 0.4, 200-299 gives 0.5, 100-199 gives
	/// 0.8, under 100 gives 1.0, so 250 ms shows half a bar. When not connected the meter is
	/// emptied and swapped for the no-signal image.
	/// </summary>
	public void UpdateSignal()
	{
		if (JBNetworkKit.mInstance.GetConnectionState() == ConnectionState.Connected)
		{
			int ping = JBNetworkKit.mInstance.GetPing();
			float amount = 0.0f;
			if (ping >= 500)
			{
				amount = 0.2f;
			}
			if (ping >= 300 && ping < 500)
			{
				amount = 0.4f;
			}
			if (ping >= 200 && ping < 300)
			{
				amount = 0.5f;
			}
			if (ping >= 100 && ping < 200)
			{
				amount = 0.8f;
			}
			if (ping < 100)
			{
				amount = 1.0f;
			}
			mGoSinalImg.gameObject.SetActive(true);
			mGoUnSinalImg.gameObject.SetActive(false);
			mGoSinalImg.fillAmount = amount;
		}
		else
		{
			mGoSinalImg.fillAmount = 0f;
			mGoSinalImg.gameObject.SetActive(false);
			mGoUnSinalImg.gameObject.SetActive(true);
		}
	}

	private void OnDestroy()
	{
		if (mInstance != null)
		{
			mInstance = null;
		}
	}
}
