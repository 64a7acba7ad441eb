/*
 * Runs the title screen: it caches NGUI widgets, wires button handlers, starts music and signs the
 * player in to Google Play Games. The sign-in callback raises a flag that Update consumes once,
 * which starts a chain of web-server calls. That chain either registers the device's local
 * progress, or authorizes and then uploads guest data or downloads the account's progress into
 * DefineManager settings. Most branches of the chain end in SetUI, which rolls daily-reward and
 * mission state for guest mode and shows either the pulsing start button or the language panel.
 * Tapping start fades the panel out and loads the loading scene, with the menu or the prologue as
 * its target, while Escape toggles an ad popup.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// MonoBehaviour on the title root; every widget is looked up by a child path under this object's
/// transform, so the scene hierarchy must match those paths.
/// </summary>
public class TitleSceneManager : MonoBehaviour
{
	// 언어 선택
	private GameObject _languagePanel;
	/// <summary>
	/// Flag marker that is moved onto the local position of the chosen language button to show the
	/// current selection.
	/// </summary>
	private UISprite _selectedLanguage;
	/// <summary>
	/// ProcessLanguageButton tells the eight language buttons apart by substrings of their
	/// GameObject names, so renaming them changes which language a click selects.
	/// </summary>
	private UIButton _languageChn, _languageEng, _languageJpn, _languageKor, _languageRus, _languageBra, _languageEsp, _languageTpe, _closeButton;
	private UIButton _nextButton;
	/// <summary>
	/// Background sprite whose alpha is pulsed together with _tapLabel by the fade-in and fade-out
	/// coroutines.
	/// </summary>
	private UISprite _nextButtonSprite;
	private UILabel _tapLabel;

	/// <summary>
	/// Set by the sign-in callback whether or not sign-in succeeded, and cleared by Update when it
	/// starts the web chain, so the chain runs once per callback.
	/// </summary>
	private bool _socialFlag;
	/// <summary>
	/// Set once the register request is built, so Update will not start WebserverRegistOldUser a
	/// second time.
	/// </summary>
	private bool _webFlag;
	private int webserverRegistCount;

	//씬 전환
	private bool _isTitleFade;
	/// <summary>
	/// Tracks whether Escape last opened the ad popup; the next Escape closes it and clears this
	/// flag.
	/// </summary>
	public bool _isBackbutton;
	private AdPopupManager _adPopupManager;
	private TitleScenePopupManager _titlePopupManager;

	//웹서버
	private bool _isOldUser;
	private int _randomGold;
	private List<int> _goldList = new List<int>(100);
	private int WebserverAuthorizedCount;
	/// <summary>
	/// Counts automatic GetUserInfo retries; it is reset to 0 when the failure popup appears, so a
	/// retry from the popup gets three more attempts.
	/// </summary>
	private int userInfoCount;

	void Awake()
	{
		// Ads are initialized only on platforms that report support, so later ad calls run with
		// whatever state the advertisement library has otherwise.
		if (Advertisement.isSupported)
		{
			Advertisement.allowPrecache = true;
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
		}
		
		Application.targetFrameRate = 60;

		// FindChild returns null for a missing path, and the following .gameObject or GetComponent
		// call then throws, so any hierarchy change breaks Awake here.
		_languagePanel = transform.FindChild("LanguagePanel").gameObject;
		_selectedLanguage = transform.FindChild("LanguagePanel/Sprite (Flag Select)").GetComponent<UISprite>();
		_languageChn = transform.FindChild("LanguagePanel/Button (chn)").GetComponent<UIButton>();
		_languageEng = transform.FindChild("LanguagePanel/Button (eng)").GetComponent<UIButton>();
		_languageJpn = transform.FindChild("LanguagePanel/Button (jpn)").GetComponent<UIButton>();
		_languageKor = transform.FindChild("LanguagePanel/Button (kor)").GetComponent<UIButton>();
		_languageRus = transform.FindChild("LanguagePanel/Button (rus)").GetComponent<UIButton>();
		_languageBra = transform.FindChild("LanguagePanel/Button (bra)").GetComponent<UIButton>();
		_languageEsp = transform.FindChild("LanguagePanel/Button (esp)").GetComponent<UIButton>();
		_languageTpe = transform.FindChild("LanguagePanel/Button (tpe)").GetComponent<UIButton>();
		_closeButton = transform.FindChild("LanguagePanel/Button (close)").GetComponent<UIButton>();
		// The language panel starts hidden; SetUI decides later whether to show it or the start
		// button.
		_languagePanel.gameObject.SetActive(false);
		
		_nextButton = transform.FindChild("Panel/Button (next_scene)").GetComponent<UIButton>();
		_nextButtonSprite = transform.FindChild("Panel/Button (next_scene)/Background").GetComponent<UISprite>();
		_tapLabel = transform.FindChild("Panel/Button (next_scene)/Label_TouchPlease").GetComponent<UILabel>();

		_adPopupManager = transform.FindChild( "PanelAddPopup" ).GetComponent<AdPopupManager>();
		_titlePopupManager = transform.FindChild( "Panel (Popup)" ).GetComponent<TitleScenePopupManager>();
		// The popup panel stays hidden until GetUserInfo gives up after its retries and asks it to
		// show a connection-failure message.
		_titlePopupManager.gameObject.SetActive( false );

		// 시작하기 버튼
		_nextButton.gameObject.SetActive(false);

		// 버전 표시
		transform.FindChild("Panel/UILabel (ver)").GetComponent<UILabel>().text = "Ver 1.3.3";

		// All eight language buttons share one handler, which reads the clicked object's name to
		// decide the language.
		UIEventListener.Get(_languageChn.gameObject).onClick += ProcessLanguageButton;
		UIEventListener.Get(_languageEng.gameObject).onClick += ProcessLanguageButton;
		UIEventListener.Get(_languageJpn.gameObject).onClick += ProcessLanguageButton;
		UIEventListener.Get(_languageKor.gameObject).onClick += ProcessLanguageButton;
		UIEventListener.Get(_languageRus.gameObject).onClick += ProcessLanguageButton;
		UIEventListener.Get(_languageBra.gameObject).onClick += ProcessLanguageButton;
		UIEventListener.Get(_languageEsp.gameObject).onClick += ProcessLanguageButton;
		UIEventListener.Get(_languageTpe.gameObject).onClick += ProcessLanguageButton;
		UIEventListener.Get(_closeButton.gameObject).onClick += ProcessCloseButton;
		UIEventListener.Get(_nextButton.gameObject).onClick += ProcessNextSceneLoadButton;
	}

	/// <summary>
	/// Runs after every Awake, so the widgets it touches through SetLanguage are already cached.
	/// </summary>
	void Start()
	{
		AudioManager.GetSharedInstance().PlayBGM( "FW_PreGame_Extended_Version" );
		// Places the flag and the tap label from the stored language before any network work, so
		// the screen is correct even while offline.
		SetLanguage();
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
		GooglePlayGames.PlayGamesPlatform.Activate();
		// Authentication completes asynchronously; its callback only raises a flag, and Update
		// does the follow-up work on the main loop.
		Social.localUser.Authenticate(HandleAutherticated);
	}

	/// <summary>
	/// Sets _socialFlag on both success and failure, so the web chain also runs for guests; only a
	/// successful sign-in stores the platform user id.
	/// </summary>
	void HandleAutherticated(bool success)
	{
		_socialFlag = true;
		if (success)
			GameInformationStorage.GetSharedInstance().SetUserID(Social.localUser.id);
	}

	/// <summary>
	/// First step of the web chain: it sends all local progress to the server as an existing user
	/// and routes the reply to download, authorization or guest mode.
	/// </summary>
	private void WebserverRegistOldUser()
	{
		var webServerManager = WebServerManagerInstance.Instance();

		// AsyncProcess calls this delegate to build the request; it reads DefineManager at that
		// moment, not when WebserverRegistOldUser is called.
		WebServerManagerInstance.RequestDelegate r = () =>
		{
			_webFlag = true;

			WebProtocol.AllData data = new WebProtocol.AllData();

			List<WebProtocol.AllData.Package> paidPackage = new List<WebProtocol.AllData.Package>();
			// SpecialPack 1 reports the Starter pack, 2 reports Starter plus Upgrade, and any
			// other value reports no paid packages.
			if ( int.Parse( DefineManager.Instance().GetDefine( DefineType.SpecialPack ).ToString() ) == 1 )
			{
				paidPackage.Add( WebProtocol.AllData.Package.Starter );
			}
			else if ( int.Parse( DefineManager.Instance().GetDefine( DefineType.SpecialPack ).ToString() ) == 2 )
			{
				paidPackage.Add( WebProtocol.AllData.Package.Starter );
				paidPackage.Add( WebProtocol.AllData.Package.Upgrade );
			}
			data.paidPackage = paidPackage;

			// Each currency from storage is XORed with Constants.davinci before it goes into the
			// payload; GetUserInfo passes the values returned by the server straight to the
			// setters.
			data.gold = GameInformationStorage.GetSharedInstance().GetGold() ^ Constants.davinci;
			data.blackSoul = GameInformationStorage.GetSharedInstance().GetBlackSoul() ^ Constants.davinci;
			data.redSoul = GameInformationStorage.GetSharedInstance().GetRedSoul() ^ Constants.davinci;

			// Clears are capped at 45, and a stored easy value of 0 is sent as 1: "0" gives 1,
			// "12" gives 12 and "50" gives 45; a normal or hard value of 0 stays 0.
			data.easyClear = Mathf.Min( 45, int.Parse( DefineManager.Instance().GetDefine( DefineType.Dungeon_Easy ).ToString() ) == 0 ? 1 : int.Parse( DefineManager.Instance().GetDefine( DefineType.Dungeon_Easy ).ToString() ) );
			data.normalClear = Mathf.Min( 45, int.Parse( DefineManager.Instance().GetDefine( DefineType.Dungeon_Normal ).ToString() ) == 0 ? 0 : int.Parse( DefineManager.Instance().GetDefine( DefineType.Dungeon_Normal ).ToString() ) );
			data.hardClear = Mathf.Min( 45, int.Parse( DefineManager.Instance().GetDefine( DefineType.Dungeon_Hard ).ToString() ) == 0 ? 0 : int.Parse( DefineManager.Instance().GetDefine( DefineType.Dungeon_Hard ).ToString() ) );

			// Only the first ten comma-separated entries become weapon slots 1 to 10; int.Parse
			// accepts the leading spaces left by the ", " separator that GetUserInfo writes, and
			// fewer than ten entries would throw.
			string[] levelData = DefineManager.Instance().GetDefine( DefineType.WeaponAmos ).ToString().Split( new char[1] { ',' } );
			for ( int i = 0; i < 10; ++i )
			{
				data.characters[0].weapon[i + 1] = int.Parse( levelData[i] );
			}
			levelData = DefineManager.Instance().GetDefine( DefineType.WeaponAndra ).ToString().Split( new char[1] { ',' } );
			for ( int i = 0; i < 10; ++i )
			{
				data.characters[1].weapon[i + 1] = int.Parse( levelData[i] );
			}

			// Unlike weapons, every angel entry is sent, so an eleven-field string such as
			// GetUserInfo writes puts its last value under key 11.
			levelData = DefineManager.Instance().GetDefine( DefineType.Angel ).ToString().Split( new char[1] { ',' } );
			for ( int i = 0; i < levelData.Length; ++i )
			{
				data.angel[i + 1] = int.Parse( levelData[i] );
			}
			levelData = DefineManager.Instance().GetDefine( DefineType.Potion ).ToString().Split( new char[1] { ',' } );
			for ( int i = 0; i < 10; ++i )
			{
				// Potion counts go in under keys 1 to 10 with Add, which throws if a key is
				// already present.
				data.sundries.Add( i + 1, int.Parse( levelData[i] ) );
			}
			// Skill entries are sent for however many fields the stored string has, keyed from 1.
			levelData = DefineManager.Instance().GetDefine( DefineType.SkillAmos ).ToString().Split( new char[1] { ',' } );
			for ( int i = 0; i < levelData.Length; ++i )
			{
				data.characters[0].skill[i + 1] = int.Parse( levelData[i] );
			}
			levelData = DefineManager.Instance().GetDefine( DefineType.SkillAndra ).ToString().Split( new char[1] { ',' } );
			for ( int i = 0; i < levelData.Length; ++i )
			{
				data.characters[1].skill[i + 1] = int.Parse( levelData[i] );
			}

			// A non-zero SkinAmos flag reports skin 1000 and clears the flag; otherwise the stored
			// skin id is sent with 2000 mapped to 1000, so 2000 gives 1000, 1500 gives 1500 and 0
			// gives 0.
			if ( int.Parse( DefineManager.Instance().GetDefine( DefineType.SkinAmos ).ToString() ) == 0 )
			{
				if ( int.Parse( DefineManager.Instance().GetDefine( DefineType.SkinsAmosCharacter ).ToString() ) == 0 )
				{
					data.characters[0].skin.Add( 1, 0 );
				}
				else
				{
					data.characters[0].skin.Add( 1, int.Parse( DefineManager.Instance().GetDefine( DefineType.SkinsAmosCharacter ).ToString() ) == 2000 ? 1000 : int.Parse( DefineManager.Instance().GetDefine( DefineType.SkinsAmosCharacter ).ToString() ) );
				}
			}
			else
			{
				data.characters[0].skin.Add( 1, 1000 );
				DefineManager.Instance().SetDefine( DefineType.SkinAmos, 0 );
			}

			// Same skin rule as above, applied to the second character.
			if ( int.Parse( DefineManager.Instance().GetDefine( DefineType.SkinAndra ).ToString() ) == 0 )
			{
				if ( int.Parse( DefineManager.Instance().GetDefine( DefineType.SkinsAndraCharacter ).ToString() ) == 0 )
				{
					data.characters[1].skin.Add( 1, 0 );
				}
				else
				{
					data.characters[1].skin.Add( 1, int.Parse( DefineManager.Instance().GetDefine( DefineType.SkinsAndraCharacter ).ToString() ) == 2000 ? 1000 : int.Parse( DefineManager.Instance().GetDefine( DefineType.SkinsAndraCharacter ).ToString() ) );
				}
			}
			else
			{
				data.characters[1].skin.Add( 1, 1000 );
				DefineManager.Instance().SetDefine( DefineType.SkinAndra, 0 );
			}

			// The request defaults to guest play with the device name and switches to Google Play
			// with the platform name and id only when the local user is authenticated.
			WebProtocol.ToServer.RegistOldUser req = new WebProtocol.ToServer.RegistOldUser();
			req._data = data;
			req._gameVersion = "1.3.3";
			req._platformType = WebProtocol.PlatformType.GuestPlay;
			req._nickname = SystemInfo.deviceName;

			if ( Social.localUser.authenticated )
			{
				req._platformType = WebProtocol.PlatformType.GooglePlus;
				req._nickname = Social.localUser.userName;
				req._externID = Social.localUser.id;
			}
			
			return req;
		};

		WebServerManagerInstance.ResponseDelegate p = ( WebProtocol.Response res ) =>
		{
			// Code 0 means the server accepted the local data; code 10 goes on to authorization;
			// any other code puts the game in guest mode and shows the UI.
			WebProtocol.ToClient.RegistOldUser data = res as WebProtocol.ToClient.RegistOldUser;
			if ( data.code == 0 )
			{
				// Marks the local data as registered and leaves guest mode before the account data
				// is downloaded.
				DefineManager.Instance().SetDefine( DefineType.AlreadyRegisterUserData, "0" );
				DefineManager.Instance().SetDefine( DefineType.GuestMode, "false" );
				// Mission state is nine comma fields, three per difficulty starting with the
				// mission id, for example "1003,0,0,2010,0,0,3000,0,0"; GetUserInfo later sets
				// fields 2, 5 and 8 to "1".
				string missionData = data.easy_mission + ",0,0," + data.normal_mission + ",0,0," + data.hard_mission + ",0,0";
				DefineManager.Instance().SetDefine( DefineType.MissionData, missionData );

				GetUserInfo();
			}
			else if ( data.code == 10 )
			{
				WebserverAuthorized();
			}
			else
			{
				DefineManager.Instance().SetDefine( DefineType.GuestMode, "true" );
				SetUI();
			}
		};

		webServerManager.AsyncProcess( r, p );
	}

	/// <summary>
	/// Logs the user in without sending progress; on success it either uploads guest data or
	/// downloads the account, and on failure it falls back to guest mode.
	/// </summary>
	private void WebserverAuthorized()
	{
		Debug.Log( "TitleSceneManager WebserverInit" );

		var webServerManager = WebServerManagerInstance.Instance();

		WebServerManagerInstance.RequestDelegate r = () =>
		{
			// This request carries identity and version only, chosen the same way as the register
			// request.
			WebProtocol.ToServer.Authorized request = new WebProtocol.ToServer.Authorized();
			request._platformType = WebProtocol.PlatformType.GuestPlay;
			request._nickname = SystemInfo.deviceName;
			if ( Social.localUser.authenticated )
			{
				request._platformType = WebProtocol.PlatformType.GooglePlus;
				request._nickname = Social.localUser.userName;
				request._externID = Social.localUser.id;
			}
			request._gameVersion = "1.3.3";
			return request;
		};

		WebServerManagerInstance.ResponseDelegate c = ( WebProtocol.Response res ) =>
		{
			WebProtocol.ToClient.Authorized data = res as WebProtocol.ToClient.Authorized;
			if ( data.code == 0 )
			{
				// On a new attendance the server's daily count and mission ids replace the local
				// ones; otherwise DailyReward is set to 0.
				if ( data.isNewAttend )
				{
					DefineManager.Instance().SetDefine( DefineType.DailyReward, data.dailyCount );
					string missionData = data.easy_mission + ",0,0," + data.normal_mission + ",0,0," + data.hard_mission + ",0,0";
					DefineManager.Instance().SetDefine( DefineType.MissionData, missionData );
				}
				else
				{
					DefineManager.Instance().SetDefine( DefineType.DailyReward, 0 );
				}
				DefineManager.Instance().SetDefine( DefineType.AlreadyRegisterUserData, "0" );
				// The GuestMode setting at this point picks the direction of sync: guest data is
				// uploaded, and anything else downloads the account.
				if ( DefineManager.Instance().GetDefine( DefineType.GuestMode ).ToString() == "true" )
				{
					UpdateGuestData();
				}
				else
				{
					GetUserInfo();
				}
			}
			else
			{
				// Failure resets this counter, switches to guest mode and shows the UI, so play
				// goes on without the server.
				WebserverAuthorizedCount = 0;
				DefineManager.Instance().SetDefine( DefineType.GuestMode, "true" );
				SetUI();
			}
		};

		webServerManager.AsyncProcess( r, c );
	}

	/// <summary>
	/// Downloads the account and rewrites local DefineManager settings from it, clamping and
	/// formatting each field into the comma strings that the upload code reads back.
	/// </summary>
	private void GetUserInfo()
	{
		Debug.Log( "TitleSceneManager GetUserInfo" );

		var webServerManager = WebServerManagerInstance.Instance();

		WebServerManagerInstance.RequestDelegate r = () =>
		{
			WebProtocol.ToServer.GetUserInfo request = new WebProtocol.ToServer.GetUserInfo();
			return request;
		};

		WebServerManagerInstance.ResponseDelegate c = ( WebProtocol.Response res ) =>
		{
			WebProtocol.ToClient.GetUserInfo data = res as WebProtocol.ToClient.GetUserInfo;
			if ( data.code == 0 )
			{
				// Both pack flags are cleared first and then set again below from weapon slot 4,
				// angel slot 4 and the paid-package list.
				DefineManager.Instance().SetDefine( DefineType.StarterPack, 0 );
				DefineManager.Instance().SetDefine( DefineType.UpgradePack, 0 );

				DefineManager.Instance().SetDefine( DefineType.GuestMode, "false" );
				// Pending guest currency overrides are dropped so a later UpdateGuestData cannot
				// upload them over the server values.
				if ( DefineManager.Instance().IsDefine( DefineType.UserGold ) )
				{
					DefineManager.Instance().RemoveDefine( DefineType.UserGold );
				}
				if ( DefineManager.Instance().IsDefine( DefineType.UserBlackSoul ) )
				{
					DefineManager.Instance().RemoveDefine( DefineType.UserBlackSoul );
				}
				if ( DefineManager.Instance().IsDefine( DefineType.UserRedSoul ) )
				{
					DefineManager.Instance().RemoveDefine( DefineType.UserRedSoul );
				}

				GameInformationStorage.GetSharedInstance().SetGold( data._data.gold );
				GameInformationStorage.GetSharedInstance().SetBlackSoul( data._data.blackSoul );
				GameInformationStorage.GetSharedInstance().SetRedSoul( data._data.redSoul );

				// 무기 튜닝 DefineManager Define 항목 update
				string setData = string.Empty;
				// Weapon slots 1 to 10 are capped at 1999 and padded to four digits, so 37 becomes
				// "0037" and a missing slot becomes "0000", each followed by ", ".
				for ( int i = 1; i < 11; ++i )
				{
					if ( data._characters[0].weapon.ContainsKey( i ) )
					{
						data._characters[0].weapon[i] = Mathf.Min( 1999, data._characters[0].weapon[i] );
						setData += string.Format( "{0:0000}", data._characters[0].weapon[i] );
						// Any level in weapon slot 4 sets the StarterPack flag.
						if ( i == 4 && data._characters[0].weapon[i] > 0 )
						{
							DefineManager.Instance().SetDefine( DefineType.StarterPack, 1 );
						}
					}
					else
					{
						setData += "0000";
					}
					setData += ", ";
				}
				// The last field of the existing local string is kept as the eleventh entry, so
				// only the ten slot values change.
				var weaponAmosSplit = DefineManager.Instance().GetDefine( DefineType.WeaponAmos ).ToString().Split( new char[1] { ',' } );
				setData += weaponAmosSplit[weaponAmosSplit.Length - 1];
				DefineManager.Instance().SetDefine( DefineType.WeaponAmos, setData );

				setData = string.Empty;
				for ( int i = 1; i < 11; ++i )
				{
					if ( data._characters[1].weapon.ContainsKey( i ) )
					{
						data._characters[1].weapon[i] = Mathf.Min( 1999, data._characters[1].weapon[i] );
						setData += string.Format( "{0:0000}", data._characters[1].weapon[i] );
						if ( i == 4 && data._characters[1].weapon[i] > 0 )
						{
							DefineManager.Instance().SetDefine( DefineType.StarterPack, 1 );
						}
					}
					else
					{
						setData += "0000";
					}
					setData += ", ";
				}
				var weaponAndraSplit = DefineManager.Instance().GetDefine( DefineType.WeaponAndra ).ToString().Split( new char[1] { ',' } );
				setData += weaponAndraSplit[weaponAndraSplit.Length - 1];
				DefineManager.Instance().SetDefine( DefineType.WeaponAndra, setData );

				// 천사 데이터 갯수 DefineManager Define 항목 update
				setData = string.Empty;
				// Angel slots are capped at 999 and written with three digits, and a missing slot
				// is written as "0".
				for ( int i = 1; i < 11; ++i )
				{
					if ( data._data.angel.ContainsKey( i ) )
					{
						data._data.angel[i] = Mathf.Min( 999, data._data.angel[i] );
						setData += string.Format( "{0:000}", data._data.angel[i] );
						if ( i == 4 && data._data.angel[i] > 0 )
						{
							DefineManager.Instance().SetDefine( DefineType.StarterPack, 1 );
						}
					}
					else
					{
						setData += "0";
					}
					setData += ", ";
				}
				// The eleventh angel field is the server's lastAngel minus one.
				setData += ( data._data.lastAngel - 1 );
				DefineManager.Instance().SetDefine( DefineType.Angel, setData );

				// 물약 갯수 DefineManager Define 항목 update
				setData = string.Empty;
				// Only potion slots 3 to 10 are capped at 10, slots 1 and 2 keep the server value,
				// and no separator follows the tenth entry.
				for ( int i = 1; i < 11; ++i )
				{
					if ( data._data.sundries.ContainsKey( i ) )
					{
						if ( i > 2 )
						{
							data._data.sundries[i] = Mathf.Min( 10, data._data.sundries[i] );
						}

						setData += string.Format( "{0:000}", data._data.sundries[i] );
					}
					else
					{
						setData += "0";
					}
					if ( i < 10 )
					{
						setData += ", ";
					}
				}
				DefineManager.Instance().SetDefine( DefineType.Potion, setData );
				// 아모스/안드라 캐릭터 스킬 레벨 DefineManager Define 항목 update
				setData = string.Empty;
				// Three skill slots per character, each capped at 10 and written with four digits.
				for ( int i = 1; i < 4; ++i )
				{
					if ( data._characters[0].skill.ContainsKey( i ) )
					{
						data._characters[0].skill[i] = Mathf.Min( 10, data._characters[0].skill[i] );
						setData += string.Format( "{0:0000}", data._characters[0].skill[i] );
					}
					else
					{
						setData += "0";
					}
					if ( i < 3 )
					{
						setData += ", ";
					}
				}
				DefineManager.Instance().SetDefine( DefineType.SkillAmos, setData );

				setData = string.Empty;
				for ( int i = 1; i < 4; ++i )
				{
					if ( data._characters[1].skill.ContainsKey( i ) )
					{
						data._characters[1].skill[i] = Mathf.Min( 10, data._characters[1].skill[i] );
						setData += string.Format( "{0:0000}", data._characters[1].skill[i] );
					}
					else
					{
						setData += "0";
					}
					if ( i < 3 )
					{
						setData += ", ";
					}
				}
				DefineManager.Instance().SetDefine( DefineType.SkillAndra, setData );

				// 아모스 / 안드라 스킨 DefineManager Define 항목 update
				setData = string.Empty;
				// Only skin key 1 is read, and the server value is parsed back to an int, with 0
				// when the key is missing.
				for ( int i = 1; i < 2; ++i )
				{
					if ( data._characters[0].skin.ContainsKey( i ) )
					{
						setData += data._characters[0].skin[i];
					}
					else
					{
						setData += "0";
					}
				}
				DefineManager.Instance().SetDefine( DefineType.SkinsAmosCharacter, int.Parse( setData ) );

				setData = string.Empty;
				for ( int i = 1; i < 2; ++i )
				{
					if ( data._characters[1].skin.ContainsKey( i ) )
					{
						setData += data._characters[1].skin[i];
					}
					else
					{
						setData += "0";
					}
				}
				DefineManager.Instance().SetDefine( DefineType.SkinsAndraCharacter, int.Parse( setData ) );

				// 난이도별 클리어 스테이지
				data._data.easyClear = Mathf.Min( 45, data._data.easyClear );
				data._data.normalClear = Mathf.Min( 45, data._data.normalClear );
				data._data.hardClear = Mathf.Min( 45, data._data.hardClear );
				// dungeonOpen starts at 2 and loses one for each of normal and hard with no
				// clears: normal 5 and hard 0 give 1, while 0 and 0 give 0.
				int dungeonOpen = 2;
				DefineManager.Instance().SetDefine( DefineType.Dungeon_Easy, data._data.easyClear.ToString() );
				if ( data._data.normalClear > 0 )
				{
					DefineManager.Instance().SetDefine( DefineType.Dungeon_Normal, data._data.normalClear.ToString() );
				}
				else
				{
					--dungeonOpen;
					DefineManager.Instance().SetDefine( DefineType.Dungeon_Normal, "0" );
				}
				if ( data._data.hardClear > 0 )
				{
					DefineManager.Instance().SetDefine( DefineType.Dungeon_Hard, data._data.hardClear.ToString() );
				}
				else
				{
					--dungeonOpen;
					DefineManager.Instance().SetDefine( DefineType.Dungeon_Hard, "0" );
				}
				DefineManager.Instance().SetDefine( DefineType.DungeonOpen, dungeonOpen );
				// An Upgrade purchase also sets StarterPack, so Upgrade implies Starter.
				for ( int i = 0; i < data._data.paidPackage.Count; ++i )
				{
					if ( data._data.paidPackage[i] == WebProtocol.AllData.Package.Starter )
					{
						DefineManager.Instance().SetDefine( DefineType.StarterPack, 1 );
					}
					if ( data._data.paidPackage[i] == WebProtocol.AllData.Package.Upgrade )
					{
						DefineManager.Instance().SetDefine( DefineType.UpgradePack, 1 );
						DefineManager.Instance().SetDefine( DefineType.StarterPack, 1 );
					}
				}

				// Reloads storage after all Define writes so in-memory game data matches the
				// downloaded values.
				GameInformationStorage.GetSharedInstance().ReloadData();

				// 미션 상황 update
				if ( data._data.easyMission == true )
				{
					string missionData = string.Empty;
					var missionSplit = DefineManager.Instance().GetDefine( DefineType.MissionData ).ToString().Split( new char[1] { ',' } );
					missionSplit[2] = "1";
					for ( int i = 0; i < missionSplit.Length; ++i )
					{
						missionData += missionSplit[i];
						if ( i < missionSplit.Length - 1 )
						{
							missionData += ",";
						}
					}
					DefineManager.Instance().SetDefine( DefineType.MissionData, missionData );
				}

				if ( data._data.normalMission == true )
				{
					string missionData = string.Empty;
					var missionSplit = DefineManager.Instance().GetDefine( DefineType.MissionData ).ToString().Split( new char[1] { ',' } );
					missionSplit[5] = "1";
					for ( int i = 0; i < missionSplit.Length; ++i )
					{
						missionData += missionSplit[i];
						if ( i < missionSplit.Length - 1 )
						{
							missionData += ",";
						}
					}
					DefineManager.Instance().SetDefine( DefineType.MissionData, missionData );
				}

				if ( data._data.hardMission == true )
				{
					string missionData = string.Empty;
					var missionSplit = DefineManager.Instance().GetDefine( DefineType.MissionData ).ToString().Split( new char[1] { ',' } );
					missionSplit[8] = "1";
					for ( int i = 0; i < missionSplit.Length; ++i )
					{
						missionData += missionSplit[i];
						if ( i < missionSplit.Length - 1 )
						{
							missionData += ",";
						}
					}
					DefineManager.Instance().SetDefine( DefineType.MissionData, missionData );
				}
				SetUI();
			}
			else
			{
				// A failed download retries at once up to three times, then shows a failure popup
				// whose retry button calls GetUserInfo again.
				if ( userInfoCount < 3 )
				{
					userInfoCount++;
					GetUserInfo();
				}
				else
				{
					userInfoCount = 0;
					_titlePopupManager.SetPopupMessage( TitleScenePopupManager.TitlePopupType.Failed_Connect, RetryGetUserInfo, this.gameObject, null, null );
				}
			}
		};

		webServerManager.AsyncProcess( r, c );
	}
	/// <summary>
	/// Callback for the failure popup; the sender argument is unused.
	/// </summary>
	void RetryGetUserInfo( object sender )
	{
		GetUserInfo();
	}

	/// <summary>
	/// Uploads guest progress to the authorized account; the reply only sets GuestMode, and both
	/// outcomes show the UI.
	/// </summary>
	private void UpdateGuestData()
	{
		var webServerManager = WebServerManagerInstance.Instance();

		WebServerManagerInstance.RequestDelegate r = () =>
		{
			WebProtocol.AllData data = new WebProtocol.AllData();

			List<WebProtocol.AllData.Package> paidPackage = new List<WebProtocol.AllData.Package>();
			if ( int.Parse( DefineManager.Instance().GetDefine( DefineType.SpecialPack ).ToString() ) == 1 )
			{
				paidPackage.Add( WebProtocol.AllData.Package.Starter );
			}
			else if ( int.Parse( DefineManager.Instance().GetDefine( DefineType.SpecialPack ).ToString() ) == 2 )
			{
				paidPackage.Add( WebProtocol.AllData.Package.Starter );
				paidPackage.Add( WebProtocol.AllData.Package.Upgrade );
			}
			data.paidPackage = paidPackage;

			// A pending UserGold value is sent as stored, written into storage and then removed;
			// without it, the storage value is XORed with Constants.davinci as in the register
			// request.
			if (DefineManager.Instance().IsDefine(DefineType.UserGold))
			{
				data.gold = int.Parse(DefineManager.Instance().GetDefine(DefineType.UserGold).ToString());
				GameInformationStorage.GetSharedInstance().SetGold( data.gold );
				DefineManager.Instance().RemoveDefine(DefineType.UserGold);
			}
			else
			{
				data.gold = GameInformationStorage.GetSharedInstance().GetGold() ^ Constants.davinci;
			}

			if (DefineManager.Instance().IsDefine(DefineType.UserBlackSoul))
			{
				data.blackSoul = int.Parse(DefineManager.Instance().GetDefine(DefineType.UserBlackSoul).ToString());
				GameInformationStorage.GetSharedInstance().SetBlackSoul( data.blackSoul );
				DefineManager.Instance().RemoveDefine(DefineType.UserBlackSoul);
			}
			else
			{
				data.blackSoul = GameInformationStorage.GetSharedInstance().GetBlackSoul() ^ Constants.davinci;
			}
			
			if (DefineManager.Instance().IsDefine(DefineType.UserRedSoul))
			{
				data.redSoul = int.Parse(DefineManager.Instance().GetDefine(DefineType.UserRedSoul).ToString());
				GameInformationStorage.GetSharedInstance().SetRedSoul( data.redSoul );
				DefineManager.Instance().RemoveDefine(DefineType.UserRedSoul);
			}
			else
			{
				data.redSoul = GameInformationStorage.GetSharedInstance().GetRedSoul() ^ Constants.davinci;
			}

			// Unlike the register request there is no 45 cap here, but a stored easy value of 0 is
			// still sent as 1.
			data.easyClear = int.Parse( DefineManager.Instance().GetDefine( DefineType.Dungeon_Easy ).ToString() ) == 0 ? 1 : int.Parse( DefineManager.Instance().GetDefine( DefineType.Dungeon_Easy ).ToString() );
			data.normalClear = int.Parse( DefineManager.Instance().GetDefine( DefineType.Dungeon_Normal ).ToString() ) == 0 ? 0 : int.Parse( DefineManager.Instance().GetDefine( DefineType.Dungeon_Normal ).ToString() );
			data.hardClear = int.Parse( DefineManager.Instance().GetDefine( DefineType.Dungeon_Hard ).ToString() ) == 0 ? 0 : int.Parse( DefineManager.Instance().GetDefine( DefineType.Dungeon_Hard ).ToString() );

			string[] levelData = DefineManager.Instance().GetDefine( DefineType.WeaponAmos ).ToString().Split(new char[1]{','});
			for (int i=0; i<10; ++i)
			{
				data.characters[0].weapon[i+1] = int.Parse(levelData[i]);
			}
			levelData = DefineManager.Instance().GetDefine( DefineType.WeaponAndra ).ToString().Split(new char[1]{','});
			for (int i=0; i<10; ++i)
			{
				data.characters[1].weapon[i+1] = int.Parse(levelData[i]);
			}

			// Exactly ten angel entries are read here, so an eleventh field is not uploaded.
			levelData = DefineManager.Instance().GetDefine( DefineType.Angel ).ToString().Split(new char[1]{','});
			for (int i=0; i<10; ++i)
			{
				data.angel[i+1] = int.Parse(levelData[i]);
			}
			levelData = DefineManager.Instance().GetDefine( DefineType.Potion ).ToString().Split(new char[1]{','});
			for (int i=0; i<10; ++i)
			{
				data.sundries.Add(i+1, int.Parse(levelData[i]));
			}

			levelData = DefineManager.Instance().GetDefine( DefineType.SkillAmos ).ToString().Split(new char[1]{','});
			// Exactly three skill entries per character are read, matching the three that
			// GetUserInfo writes.
			for (int i=0; i<3; ++i)
			{
				data.characters[0].skill[i+1] = int.Parse(levelData[i]);
			}
			levelData = DefineManager.Instance().GetDefine( DefineType.SkillAndra ).ToString().Split(new char[1]{','});
			for (int i=0; i<3; ++i)
			{
				data.characters[1].skill[i+1] = int.Parse(levelData[i]);
			}

			// 스킬의 개념일지는 모르겠으나 캐릭터 스킨 정보
			if ( int.Parse( DefineManager.Instance().GetDefine( DefineType.SkinAmos ).ToString() ) == 0 )
			{
				if ( int.Parse( DefineManager.Instance().GetDefine( DefineType.SkinsAmosCharacter ).ToString() ) == 0 )
				{
					data.characters[0].skin.Add( 1, 0 );
				}
				else
				{
					data.characters[0].skin.Add( 1, int.Parse( DefineManager.Instance().GetDefine( DefineType.SkinsAmosCharacter ).ToString() ) == 2000 ? 1000 : int.Parse( DefineManager.Instance().GetDefine( DefineType.SkinsAmosCharacter ).ToString() ) );
				}
			}
			else
			{
				data.characters[0].skin.Add( 1, 1000 );
				DefineManager.Instance().SetDefine( DefineType.SkinAmos, 0 );
			}

			if ( int.Parse( DefineManager.Instance().GetDefine( DefineType.SkinAndra ).ToString() ) == 0 )
			{
				if ( int.Parse( DefineManager.Instance().GetDefine( DefineType.SkinsAndraCharacter ).ToString() ) == 0 )
				{
					data.characters[1].skin.Add( 1, 0 );
				}
				else
				{
					data.characters[1].skin.Add( 1, int.Parse( DefineManager.Instance().GetDefine( DefineType.SkinsAndraCharacter ).ToString() ) == 2000 ? 1000 : int.Parse( DefineManager.Instance().GetDefine( DefineType.SkinsAndraCharacter ).ToString() ) );
				}
			}
			else
			{
				data.characters[1].skin.Add( 1, 1000 );
				DefineManager.Instance().SetDefine( DefineType.SkinAndra, 0 );
			}

			WebProtocol.ToServer.UpdateGuestData request = new WebProtocol.ToServer.UpdateGuestData();
			request._data = data;
			request._gameVersion = "1.3.3";

			request._platformType = WebProtocol.PlatformType.GuestPlay;
			request._nickname = SystemInfo.deviceName;
			// An authenticated user is reported as Google Play with the platform user name;
			// otherwise the device name is used.
			if ( Social.localUser.authenticated )
			{
				request._platformType = WebProtocol.PlatformType.GooglePlus;
				request._nickname = Social.localUser.userName;
			}

			return request;
		};

		WebServerManagerInstance.ResponseDelegate c = ( WebProtocol.Response res ) =>
		{
			WebProtocol.ToClient.UpdateGuestData data = res as WebProtocol.ToClient.UpdateGuestData;
			// Success leaves guest mode and failure keeps it; either way the title UI is shown
			// next.
			if ( data.code == 0 )
			{
				DefineManager.Instance().SetDefine( DefineType.GuestMode, "false" );
				SetUI();
			}
			else
			{
				DefineManager.Instance().SetDefine( DefineType.GuestMode, "true" );
				SetUI();
			}
		};

		webServerManager.AsyncProcess( r, c );
	}

	/// <summary>
	/// Guest mode advances daily-reward and mission state locally; then, in every mode, the screen
	/// shows either the pulsing start button or the language panel, depending on whether the
	/// prologue is cleared.
	/// </summary>
	private void SetUI()
	{
		Debug.Log( "SetUI" );
		if ( DefineManager.Instance().GetDefine( DefineType.GuestMode ).ToString() == "true" )
		{
			// DailyRewardDate is written as today's date, so the difference from now counts whole
			// days elapsed; an unparsable stored value makes DateTime.Parse throw.
			TimeSpan timeSpan = DateTime.Now - DateTime.Parse( DefineManager.Instance().GetDefine( DefineType.DailyRewardDate ).ToString() );
			if ( timeSpan.Days > 0 )
			{
				int dailyReward = int.Parse( DefineManager.Instance().GetDefine( DefineType.DailyReward ).ToString() );
				// The reward step cycles from 1 to 10: 3 gives 4, 10 gives 1, and 15 clamps to 10
				// and also gives 1.
				dailyReward = Mathf.Clamp( dailyReward, 0, 10 );
				if ( dailyReward == 10 )
				{
					dailyReward = 1;
				}
				else
				{
					dailyReward++;
				}
				DefineManager.Instance().SetDefine( DefineType.DailyReward, dailyReward );
				DefineManager.Instance().SetDefine( DefineType.DailyRewardDate, DateTime.Today.ToString() );
				DefineManager.Instance().SetDefine( DefineType.IsDailyReward, "true" );
			}
			else
			{
				DefineManager.Instance().SetDefine( DefineType.IsDailyReward, "false" );
			}

			// Missions are re-rolled only when MissionDay is earlier than today.
			TimeSpan missionTimeSpan = DateTime.Today - DateTime.Parse( DefineManager.Instance().GetDefine( DefineType.MissionDay ).ToString() );
			if ( missionTimeSpan.Days > 0 )
			{
				string missionData = string.Empty;
				// Unity's integer Random.Range excludes the upper bound, so this picks 1000 to
				// 1041 and the next line picks 2000 to 2029.
				int random1 = UnityEngine.Random.Range( 1000, 1042 );
				int random2 = UnityEngine.Random.Range( 2000, 2030 );
				int random3 = UnityEngine.Random.Range( 3000, 3000 );
				missionData = random1 + ",0,0," + random2 + ",0,0," + random3 + ",0,0";
				DefineManager.Instance().SetDefine( DefineType.MissionData, missionData );
				DefineManager.Instance().SetDefine( DefineType.MissionDay, DateTime.Today.ToString() );
				// Mission state is reset after the new string and day are stored.
				MissionManager.Instance().InitMissionData();
			}
			
			// 러쉬스타 유저인지 체크
			NAndroidHandler.Instance.CheckRushstar();
		}

		// A cleared prologue goes straight to the pulsing start button; otherwise the language
		// panel is shown, and its close button starts the pulse.
		if ( DefineManager.Instance().GetDefine( DefineType.Prologue ) as string == "clear" )
		{
			_languagePanel.gameObject.SetActive( false );
			StartCoroutine( "StartTitleFadeIn" );
			_nextButton.gameObject.SetActive( true );
		}
		else
		{
			_languagePanel.gameObject.SetActive( true );
		}
	}
    
	/// <summary>
	/// Chosen by a name substring and ignored when that language is already active; each match
	/// reloads the script data, moves the flag and saves the language code.
	/// </summary>
	private void ProcessLanguageButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		if (sender.name.Contains("chn") && Constants.SystemLanguage != Constants.Language.Chinese)
		{
			Constants.SystemLanguage = Constants.Language.Chinese;
			ScriptManager.Instance.LoadLanguageData();
			_selectedLanguage.transform.localPosition = _languageChn.transform.localPosition;
			DefineManager.Instance().SetDefine( DefineType.Language, "chn" );
		}
		if (sender.name.Contains("eng") && Constants.SystemLanguage != Constants.Language.English)
		{
			Constants.SystemLanguage = Constants.Language.English;
			ScriptManager.Instance.LoadLanguageData();
			_selectedLanguage.transform.localPosition = _languageEng.transform.localPosition;
			DefineManager.Instance().SetDefine( DefineType.Language, "eng" );
		}
		else if (sender.name.Contains("jpn") && Constants.SystemLanguage != Constants.Language.Japanese)
		{
			Constants.SystemLanguage = Constants.Language.Japanese;
			ScriptManager.Instance.LoadLanguageData();
			_selectedLanguage.transform.localPosition = _languageJpn.transform.localPosition;
			DefineManager.Instance().SetDefine( DefineType.Language, "jpn" );
		}
		else if (sender.name.Contains("kor") && Constants.SystemLanguage != Constants.Language.Korean)
		{
			Constants.SystemLanguage = Constants.Language.Korean;
			ScriptManager.Instance.LoadLanguageData();
			_selectedLanguage.transform.localPosition = _languageKor.transform.localPosition;
			DefineManager.Instance().SetDefine( DefineType.Language, "kor" );
		}
		// Russia (new language 0625)
		else if (sender.name.Contains("rus") && Constants.SystemLanguage != Constants.Language.Russia)
		{
			Constants.SystemLanguage = Constants.Language.Russia;
			ScriptManager.Instance.LoadLanguageData();
			_selectedLanguage.transform.localPosition = _languageRus.transform.localPosition;
			DefineManager.Instance().SetDefine( DefineType.Language, "rus" );
		}
		//new language Brazil, Spain, TaiwanTpe
		else if (sender.name.Contains("bra") && Constants.SystemLanguage != Constants.Language.Brazil)
		{
			Constants.SystemLanguage = Constants.Language.Brazil;
			ScriptManager.Instance.LoadLanguageData();
			_selectedLanguage.transform.localPosition = _languageBra.transform.localPosition;
			DefineManager.Instance().SetDefine( DefineType.Language, "bra" );
		}
		else if (sender.name.Contains("esp") && Constants.SystemLanguage != Constants.Language.Spain)
		{
			Constants.SystemLanguage = Constants.Language.Spain;
			ScriptManager.Instance.LoadLanguageData();
			_selectedLanguage.transform.localPosition = _languageEsp.transform.localPosition;
			DefineManager.Instance().SetDefine( DefineType.Language, "esp" );
		}
		else if (sender.name.Contains("tpe") && Constants.SystemLanguage != Constants.Language.Taiwan)
		{
			Constants.SystemLanguage = Constants.Language.Taiwan;
			ScriptManager.Instance.LoadLanguageData();
			_selectedLanguage.transform.localPosition = _languageTpe.transform.localPosition;
			DefineManager.Instance().SetDefine( DefineType.Language, "tpe" );
		}

		// Refreshes the tap label from the newly loaded script data and places the flag from the
		// saved code.
		SetLanguage();
	}

	/// <summary>
	/// Closing the language panel reveals the start button and starts the pulse loop.
	/// </summary>
	private void ProcessCloseButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		_languagePanel.SetActive(false);
		_nextButton.gameObject.SetActive(true);
		StartCoroutine("StartTitleFadeIn");
	}

	/// <summary>
	/// Fade-in and fade-out start each other by name, so they loop until ProcessNextSceneLoadButton
	/// stops both by name; one full cycle takes about three seconds.
	/// </summary>
	private IEnumerator StartTitleFadeIn()
	{
		yield return new WaitForSeconds(1f);
		TweenAlpha.Begin(_nextButtonSprite.gameObject, 1f, 1f);
		TweenAlpha.Begin(_tapLabel.gameObject, 1f, 1f);
		yield return new WaitForSeconds(0.5f);
		StartCoroutine("StartTitleFadeOut");
	}

	private IEnumerator StartTitleFadeOut()
	{
		yield return new WaitForSeconds(1f);
		TweenAlpha.Begin(_nextButtonSprite.gameObject, 1f, 0f);
		TweenAlpha.Begin(_tapLabel.gameObject, 1f, 0f);
		yield return new WaitForSeconds(0.5f);
		StartCoroutine("StartTitleFadeIn");
	}

	/// <summary>
	/// Hiding the button blocks a second tap, and both loop coroutines are stopped before the alpha
	/// snaps back.
	/// </summary>
	void ProcessNextSceneLoadButton(GameObject go)
	{
		_nextButton.gameObject.SetActive(false);
		StopCoroutine("StartTitleFadeIn");
		StopCoroutine("StartTitleFadeOut");

		// A zero-duration tween sets the alpha to 1 at once and cancels any fade that is in
		// progress.
		TweenAlpha.Begin(_nextButtonSprite.gameObject, 0f, 1f);
		TweenAlpha.Begin(_tapLabel.gameObject, 0f, 1f);

		StartCoroutine("LoadNextScene");
	}

	/// <summary>
	/// Raises the flag that makes Update fade the panel, then waits 2.5 seconds before switching
	/// scenes.
	/// </summary>
	private IEnumerator LoadNextScene()
	{
		_isTitleFade = true;

		yield return new WaitForSeconds(2.5f);

		// The prologue setting picks the target stored for the loading scene, which is loaded
		// first.
		if (DefineManager.Instance().GetDefine( DefineType.Prologue ) as string == "clear")
		{
			SceneManager.Instance._nextScene = SceneManager.SceneType.SCENE_MENU;
		}
		else
		{
			SceneManager.Instance._nextScene = SceneManager.SceneType.SCENE_PROLOGUE;
		}
		SceneManager.Instance.LoadScene(SceneManager.SceneType.SCENE_LOAD);

		_adPopupManager.Close();
	}

	private void Update()
	{
		// Starts the web chain once per sign-in callback; _webFlag blocks a restart once the
		// register request has been built.
		if( _socialFlag && !_webFlag )
		{
			_socialFlag = false;
			WebserverRegistOldUser();
		}

		// 씬 전환
		if (_isTitleFade)
		{
			// At the 60 fps target the panel alpha reaches 0 after about 100 frames, about 1.7
			// seconds, which is within the 2.5-second wait in LoadNextScene.
			transform.FindChild("Panel").GetComponent<UIPanel>().alpha -= 0.01f;
		}

		// 뒤로가기
		if (Input.GetKeyDown(KeyCode.Escape) == true)
		{
			AudioManager.GetSharedInstance().PlaySoundWithName("button");
			// Escape alternates between opening the title ad popup and closing it.
			if (_isBackbutton == false)
			{
				_isBackbutton = true;
				_adPopupManager.OpenAdPopup( AdPopupManager.ADPopupType.Title );
			}
			else
			{
				_isBackbutton = false;
				_adPopupManager.Close();
			}
		}
	}

	/// <summary>
	/// Sets the tap label from script entry 0 and moves the flag to the button for the saved
	/// language code; an unknown code leaves the flag where it is.
	/// </summary>
	private void SetLanguage()
	{
		_tapLabel.text = ScriptManager.Instance.GetLabel( 0 );

		if (DefineManager.Instance().GetDefine( DefineType.Language ) as string == "chn")
		{
			_selectedLanguage.transform.localPosition = _languageChn.transform.localPosition;
		}
		else if (DefineManager.Instance().GetDefine( DefineType.Language ) as string == "eng")
		{
			_selectedLanguage.transform.localPosition = _languageEng.transform.localPosition;
		}
		else if (DefineManager.Instance().GetDefine( DefineType.Language ) as string == "jpn")
		{
			_selectedLanguage.transform.localPosition = _languageJpn.transform.localPosition;
		}
		else if (DefineManager.Instance().GetDefine( DefineType.Language ) as string == "kor")
		{
			_selectedLanguage.transform.localPosition = _languageKor.transform.localPosition;
		}
		// Russia (new language 0625)
		else if (DefineManager.Instance().GetDefine( DefineType.Language ) as string == "rus")
		{
			_selectedLanguage.transform.localPosition = _languageRus.transform.localPosition;
		} 
		//new language Brazil, Spain, TaiwanTpe
		else if (DefineManager.Instance().GetDefine( DefineType.Language ) as string == "bra")
		{
			_selectedLanguage.transform.localPosition = _languageBra.transform.localPosition;
		}
		else if (DefineManager.Instance().GetDefine( DefineType.Language ) as string == "esp")
		{
			_selectedLanguage.transform.localPosition = _languageEsp.transform.localPosition;
		}
		else if (DefineManager.Instance().GetDefine( DefineType.Language ) as string == "tpe")
		{
			_selectedLanguage.transform.localPosition = _languageTpe.transform.localPosition;
		}
	}
}
