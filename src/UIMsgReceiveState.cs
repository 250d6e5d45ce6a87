/*
 * Holds the UI root's scene references, open flags, panel instances and UIPanelState, and turns a
 * bundle name into a load. OpenPanel pairs each known name with a loader for loadAssetBundle.
 * _addJob records the path under the current state and starts runJob, which waits a frame, loads
 * the bundle and passes its main asset and the param to the loader. The loaders shown build a
 * panel only when its flag is set and no instance exists. uiToui routes Msgparam messages, and
 * PanelOut destroys the panel StatePanel picks for UIPanelState, then resets the state to 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterSource;

/// <summary>
/// The UI root: its scene references, the panel state and the open panels. The router and the
/// panel loaders are in UIMsgReceive.cs.
/// </summary>
public partial class UIMsgReceive : MonoBehaviour
{
    // Panel states. 0 means no panel, and 1 to 9 are written as literals by the router.
    public const int QHLB = 10;
    public const int KFYL = 11;
    public const int ZJJN = 12;
    public const int QWFW = 13;
    public const int ZGBQ = 14;
    public const int ZZHY = 15;
    public const int RCHD = 16;
    public const int ACTIVITY = 17;
    public const int TESEWANFA = 18;
    public const int BOSSITEM = 19;
    /// <summary>
    /// From MEDAL onward, StatePanel has a panel only for BONUS, BONUSITEM, SEVENDAY, CZJL,
    /// EVERYDAY, CHONGZHI and CHOUJIANG; below MEDAL it has QHLB to RCHD, TESEWANFA and BOSSITEM.
    /// For ACTIVITY and every other state, PanelOut finds no panel and only resets the state.
    /// </summary>
    public const int MEDAL = 20;
    public const int PORTABLESHOP = 21;
    public const int DEPOT = 22;
    public const int SELL = 23;
    public const int WING = 24;
    public const int TRANSACTION = 25;
    public const int PLAYERPROPERTY = 26;
    public const int BONUS = 27;
    public const int BONUSDEPOT = 28;
    public const int BONUSITEM = 29;
    public const int GUILD = 30;
    public const int VIP = 31;
    public const int CHONGZHI = 32;
    public const int FUN = 33;
    public const int SET = 34;
    public const int TOAST = 35;
    public const int CHAT = 36;
    public const int SPRITETOWER = 37;
    public const int NPCMAPPANEL = 38;
    public const int HOOKPANEL = 39;
    public const int GIFTPANEL = 40;
    public const int TASKPANEL = 41;
    public const int RCHDTIPS = 42;
    public const int LIVENESS = 43;
    public const int SEVENDAY = 44;
    public const int CZJL = 45;
    public const int EVERYDAY = 46;
    public const int SHENQI = 47;
    public const int SHOUCHONG = 48;
    public const int SVIP = 49;
    public const int CHAOZHI = 50;
    public const int TRANSFER = 51;
    public const int JIJIN = 52;
    public const int EMAIL = 53;
    public const int KAIFU = 54;
    public const int GAMEINST = 55;
    public const int NEWPLAYERTIPS = 56;
    public const int FULI = 57;
    public const int JYGIFT = 58;
    public const int SIHUO = 59;
    public const int ACTIPS = 60;
    public const int AVATIPS = 61;
    public const int CITIPS = 62;
    public const int EQTIPS = 63;
    public const int TSTIPS = 64;
    public const int VIPALERT = 65;
    public const int HDTSMSG = 66;
    public const int SMELTERTIPS = 67;
    public const int GUILDTIPS = 68;
    public const int RECHARGEACTIVITY = 69;
    public const int OFFLINE = 70;
    public const int MOUNT = 71;
    public const int ZHUANSHENGSHIZHE = 72;
    public const int ZHUANSHENGSUCCESS = 73;
    public const int EIGHTDIAGRAMS = 74;
    public const int IMPERIALHEGEMONY = 75;
    public const int CHOUJIANG = 76;

    /// <summary>
    /// UI_CLOSE_WINDOWS and UI_OPEN_WINDOWS hide and show this whole tree, including every panel
    /// parented under the BG inside it.
    /// </summary>
    public GameObject Windows;
    /// <summary>
    /// loadBMP hides this only when it actually builds the recharge panel.
    /// </summary>
    public GameObject JiaZai;
    public GameObject LeftPanel;
    /// <summary>
    /// The parent of opened panels and of the daily container made for message 13605.
    /// </summary>
    public BGController _BGController;
    public GamePanelOut _GamePanelOut;

    /// <summary>
    /// A read-only view of _BGController, used by loadBMP to parent the recharge panel.
    /// </summary>
    public BGController BGController
    {
        get { return _BGController; }
    }

    /// <summary>
    /// 0 when no panel is open, otherwise one of the constants above. _addJob records bundle paths
    /// under it, loadBMP requires CHONGZHI, StatePanel reads it and PanelOut sets it back to 0.
    /// </summary>
    public int UIPanelState;
    public int TipsPanelState;
    // Set while a secondary panel is open: the next request closes it first.
    public bool SecPanel;
    // What TeseWanfaPanel opens: 0 or 2 the activity view, 1 the boss view.
    public int TeseOrBoss;
    int TesewanfaReady;
    int BossReady;

    /// <summary>
    /// Among the loaders shown, bmpopenFlag, fbcountopenFlag and pkcountopenFlag gate
    /// instantiation, so a bundle that arrives after its flag is cleared is dropped. uiToui clears
    /// the two countdown flags when it destroys their overlays.
    /// </summary>
    public bool QHLBopenFlag;
    public bool KFYLopenFlag;
    public bool ZJJNopenFlag;
    public bool QWFWopenFlag;
    public bool ZGBQopenFlag;
    public bool ZZHYopenFlag;
    public bool RCHDopenFlag;
    public bool ActivityFlag;
    public bool TesewanfaPanelopenFlag;
    public bool bossOpenFlag;
    public bool AttributeopenFlag;
    public bool MedalopenFlag;
    public bool EquipopenFlag;
    public bool PortableShopFlag;
    public bool DepotopenFlag;
    public bool SellFlag;
    public bool mWingFlag;
    public bool TransactionFlag;
    public bool PlayerPropertyFlag;
    public bool bonusopenFlag;
    public bool bonusdepotopenFlag;
    public bool bonusitemopenFlag;
    public bool FriendsopenFlag;
    public bool GuildopenFlag;
    public bool RankopenFlag;
    public bool vipopenFlag;
    public bool bmpopenFlag;
    public bool funopenFlag;
    public bool SetopenFlag;
    public bool SkillopenFlag;
    public bool SpiritopenFlag;
    public bool TeamopenFlag;
    public bool ToastopenFlag;
    public bool MallopenFlag;
    public bool SmelteropenFlag;
    public bool ChatopenFlag;
    public bool SpriteToweropenFlag;
    public bool NpcMapopenFlag;
    public bool HookopenFlag;
    public bool GiftopenFlag;
    public bool TaskopenFlag;
    public bool RCHDtipsFlag;
    public bool LivenessFlag;
    public bool sevendayFlag;
    public bool CzJlFlag;
    public bool everydayFlag;
    public bool shenqiFlag;
    public bool shouchongFlag;
    public bool svipFlag;
    public bool chaozhiFlag;
    public bool transferFlag;
    public bool JiJinFlag;
    public bool EmailFlag;
    public bool KaifuPanelFlag;
    public bool fuliFlag;
    public bool jyopenFlag;
    public bool sihuoFlag;
    public bool ActTipsopenFlag;
    public bool AcvaTipsopenFlag;
    public bool ChangTipsopenFlag;
    public bool EquipTipsopenFlag;
    public bool TaskTipsopenFlag;
    public bool VipAlertFlag;
    public bool HdtsFlag;
    public bool fbcountopenFlag;
    public bool pkcountopenFlag;
    public bool zyzopenFlag;
    public bool TeamInviteopenFlag;
    public bool TeamReqopenFlag;
    public bool SmelterTipsFlag;
    public bool GuildTipsFlag;
    public bool rechargeActivityFlag;
    public bool offLineFlag;
    public bool MountFlag;
    public bool ZhuanShengShiZheFlag;
    public bool ZhuanShengSuccessFlag;
    public bool eightDiagramsOpenFlag;
    public bool impHegemonyOpenFlag;
    public bool choujiangOpenFlag;

    /// <summary>
    /// The live instance of each panel, null while closed. The loaders shown build one only when
    /// this is null, so a second request while it is open does nothing. StatePanel hands these to
    /// PanelOut.
    /// </summary>
    public GameObject qhlbPanel;
    public GameObject ChouJiangPanel;
    public GameObject kfylPanel;
    public GameObject zjjnPanel;
    public GameObject qwfwPanel;
    public GameObject zgbqPanel;
    public GameObject zzhyPanel;
    public GameObject rchdPanel;
    public GameObject tesewanfaPanel;
    public GameObject BOSSPanel;
    public GameObject bonusPanel;
    public GameObject BonusItemPanel;
    public GameObject sevendayPanel;
    public GameObject CzJlPanel;
    public GameObject everydayPanel;
    public GameObject bmpPanel;
    public GameObject fbcountPanel;
    public GameObject pkcountPanel;
    public GameObject smelterPanel;
    public GameObject smelterTipsPanel;
    /// <summary>
    /// Created by uiToui on message 13605 when null, then kept for later messages.
    /// </summary>
    public NewRiChangPanel NewRiChangPanel;
    public EveryDay mSignIn;

    // The bundle path last loaded for each state; states in _ignoreList are not recorded.
    public Dictionary<int, string> stateUrlMap = new Dictionary<int, string>();
    List<int> _ignoreList = new List<int> { 0 };

    /// <summary>
    /// Publishes the root for Host's msg command and other SendMessage callers; Global.mUIReceive
    /// stays null until this runs.
    /// </summary>
    void Awake()
    {
        Global.mUIReceive = gameObject;
    }

    /// <summary>
    /// Opens a panel by its bundle name, with the loader this class holds for it.
    /// </summary>
    public void OpenPanel(string objname, object param)
    {
        // The bundle name goes on unchanged with its loader, and param reaches the loader
        // untouched. An unknown name, such as one in the wrong case, is logged and nothing loads.
        switch (objname)
        {
            case "QHLB":
                loadAssetBundle(objname, loadQHLB, param);
                break;
            case "KFYL":
                loadAssetBundle(objname, loadKFYL, param);
                break;
            case "ZJJN":
                loadAssetBundle(objname, loadZJJN, param);
                break;
            case "QWFW":
                loadAssetBundle(objname, loadQWFW, param);
                break;
            case "ZGBQ":
                loadAssetBundle(objname, loadZGBQ, param);
                break;
            case "ZZHY":
                loadAssetBundle(objname, loadZZHY, param);
                break;
            case "RCHD":
                loadAssetBundle(objname, loadRCHD, param);
                break;
            case "ChouJiangPanel":
                loadAssetBundle(objname, loadCHOUJIANG, param);
                break;
            case "BonusPanel":
                loadAssetBundle(objname, loadBONUS, param);
                break;
            case "BonusItemPanel":
                loadAssetBundle(objname, loadBONUSITEM, param);
                break;
            case "7DayPanel":
                loadAssetBundle(objname, loadSEVENDAY, param);
                break;
            case "CZJiangLiPanel":
                loadAssetBundle(objname, loadCzJl, param);
                break;
            case "SignInPanel":
                loadAssetBundle(objname, loadEVERYDAY, param);
                break;
            case "BMPPanel":
                loadAssetBundle(objname, loadBMP, param);
                break;
            case "FBCOUNTTIME":
                loadAssetBundle(objname, loadFBCOUNTTIME, param);
                break;
            case "PKCOUNTTIME":
                loadAssetBundle(objname, loadPKCOUNTTIME, param);
                break;
            case "TeseWanfaPanel":
                // The cached XML is refreshed while the bundle loads; the panel waits for it.
                if (TeseOrBoss == 1)
                {
                    // The XML coroutine starts before the bundle load is queued.
                    StartCoroutine(loadBossXml());
                    loadAssetBundle(objname, loadBossPanel, param);
                }
                else
                {
                    // Any TeseOrBoss other than 1, such as 0 or 2, takes this activity path.
                    StartCoroutine(loadTesewanfaXml());
                    loadAssetBundle(objname, loadTesewanfaPanel, param);
                }
                break;
            default:
                Debug.Log("OpenPanel: no loader for " + objname);
                break;
        }
    }

    /// <summary>
    /// Messages between the UI parts, sent with SendMessage.
    /// </summary>
    void uiToui(Msgparam msg)
    {
        // Only msgType is matched, and unknown types are ignored. param and msgDirection are not
        // read here, though the whole message is passed on for the recharge record.
        switch (msg.msgType)
        {
            case (int)MsgTypes.UI_CHONGZHIJILU:
                // The Msgparam itself becomes the loader's param.
                OpenPanel("CZJiangLiPanel", msg);
                break;
            case (int)MsgTypes.UI_FBCOUNTTIME:
                // Both countdowns end with this message. Each overlay is closed once its own count
                // has run out, so the one still counting stays.
                if (fbcountPanel != null && fbcountPanel.GetComponent<FBCOUNTTIME>().time.text == "00:00")
                {
                    Destroy(fbcountPanel);
                    fbcountopenFlag = false;
                }
                // The FB overlay is judged by its label text and the PK overlay by its sprite
                // name. A null field skips its check, so one overlay can close while the other was
                // never opened.
                if (pkcountPanel != null && pkcountPanel.GetComponent<PKCOUNTTIME>().Tex.spriteName == "0")
                {
                    Destroy(pkcountPanel);
                    pkcountopenFlag = false;
                }
                break;
            case (int)MsgTypes.UI_CLOSE_WINDOWS:
                // Overlays parented to the root rather than to Windows stay on screen.
                Windows.SetActive(false);
                break;
            case (int)MsgTypes.UI_OPEN_WINDOWS:
                Windows.SetActive(true);
                break;
            // A literal type with no MsgTypes name; Host's msg command sends it as "msg 13605".
            case 13605:
                // The daily container that the activity view is placed in.
                if (NewRiChangPanel == null)
                {
                    GameObject container = new GameObject("NewRiChangPanel");
                    container.transform.parent = _BGController.transform;
                    // Setting transform.parent keeps the world position, so scale and local
                    // position are reset to sit the object at the BG's origin.
                    container.transform.localScale = Vector3.one;
                    container.transform.localPosition = Vector3.zero;
                    NewRiChangPanel = container.AddComponent<NewRiChangPanel>();
                    // The container is its own panel parent, so views placed under mPanelTran sit
                    // directly under the BG.
                    NewRiChangPanel.mPanelTran = container.transform;
                }
                break;
        }
    }

    /// <summary>
    /// 充值
    /// </summary>
    void loadBMP(Object prefab, object param)
    {
        // All three must hold when the bundle arrives. If the state changed or the flag was
        // cleared meanwhile, the prefab is dropped, and an existing panel is never duplicated.
        if (UIPanelState == UIMsgReceive.CHONGZHI && bmpopenFlag && bmpPanel == null)
        {
            bmpPanel = Instantiate(prefab) as GameObject;
            Global.UIOpenSound();
            bmpPanel.transform.parent = this.BGController.transform;
            bmpPanel.transform.localScale = Vector3.one;
            bmpPanel.transform.localPosition = Vector3.zero;
            JiaZai.SetActive(false);
            ChongZhi script = bmpPanel.GetComponent<ChongZhi>();
            script._UIMsgReceive = this;
            // param must be a string or null; Host's open command gives a string only when the
            // argument is not a number.
            script.Init((string)param);
        }
    }

    // The two countdown overlays sit under the UI root, so hiding Windows leaves them shown. They
    // are placed before setData, which may move them.
    void loadFBCOUNTTIME(Object prefab, object param)
    {
        // Host's open command passes a dictionary with limittime and msg, handed to setData as is.
        if (fbcountopenFlag && fbcountPanel == null)
        {
            fbcountPanel = Instantiate(prefab) as GameObject;
            fbcountPanel.transform.parent = transform;
            fbcountPanel.transform.localScale = Vector3.one;
            fbcountPanel.transform.localPosition = Vector3.zero;
            fbcountPanel.GetComponent<FBCOUNTTIME>().setData(param);
        }
    }

    void loadPKCOUNTTIME(Object prefab, object param)
    {
        if (pkcountopenFlag && pkcountPanel == null)
        {
            pkcountPanel = Instantiate(prefab) as GameObject;
            pkcountPanel.transform.parent = transform;
            pkcountPanel.transform.localScale = Vector3.one;
            pkcountPanel.transform.localPosition = Vector3.zero;
            // param must be a boxed int, as Host's open command gives for a numeric argument.
            pkcountPanel.GetComponent<PKCOUNTTIME>().setData((int)param);
        }
    }

    /// <summary>
    /// Unless a caller sets it, tasktype keeps its default PANEL (the enum's 0 and only member).
    /// The path is therefore recorded under the state current at request time, not at arrival.
    /// </summary>
    void _addJob(AssetInfo task)
    {
        if (task.tasktype == TaskType.PANEL)
        {
            AddStateToUrlMap(UIPanelState, task.path);
        }
        StartCoroutine(runJob(task));
    }

    IEnumerator runJob(AssetInfo task)
    {
        // The bundle arrives on a later frame, as a download does.
        yield return null;
        // A missing bundle is logged and the loader never runs, so its flag stays set with no
        // instance.
        AssetBundle bundle = AssetBundle.LoadFromFile(task.path);
        if (bundle == null)
        {
            Debug.Log("no bundle at " + task.path);
            yield break;
        }
        // The main asset reaches the loader typed as Object, and the loaders cast it with as
        // GameObject.
        task.cbfunc(bundle.mainAsset, task.param);
    }

    /// <summary>
    /// Closes the secondary panel of the current state; the player is shown again.
    /// </summary>
    public void PanelOut(bool playSound)
    {
        // The sound plays only on request. For a state with no panel in StatePanel, nothing is
        // found to destroy, but the state still resets.
        if (playSound)
        {
            Global.OpenCloseSound();
        }
        Destroy(StatePanel());
        UIPanelState = 0;
        // Clears DisplayMap.mPlayerHidden through HidePlayer.
        DisplayMap.HidePlayer(false);
    }

    GameObject StatePanel()
    {
        // Maps a state to its instance field; 0, 1 to 9 and states without a case, such as
        // ACTIVITY, give null.
        switch (UIPanelState)
        {
            case QHLB:
                return qhlbPanel;
            case KFYL:
                return kfylPanel;
            case ZJJN:
                return zjjnPanel;
            case QWFW:
                return qwfwPanel;
            case ZGBQ:
                return zgbqPanel;
            case ZZHY:
                return zzhyPanel;
            case RCHD:
                return rchdPanel;
            case CHOUJIANG:
                return ChouJiangPanel;
            case TESEWANFA:
                return tesewanfaPanel;
            case BOSSITEM:
                return BOSSPanel;
            case BONUS:
                return bonusPanel;
            case BONUSITEM:
                return BonusItemPanel;
            case SEVENDAY:
                return sevendayPanel;
            case CZJL:
                return CzJlPanel;
            case EVERYDAY:
                return everydayPanel;
            case CHONGZHI:
                return bmpPanel;
        }
        return null;
    }
}
