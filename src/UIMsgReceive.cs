/*
 * Turns a panel name into a queued asset-bundle load and, once a prefab arrives, builds that panel
 * in the UI. loadAssetBundle records the requested panel in UIPanelState or TipsPanelState plus a
 * per-panel open flag, then hands a PANEL job holding the path, callback and param to _addJob.
 * Each load method takes a prefab and that param, and creates the panel only when the state and
 * flag still name its panel and no instance exists yet; it then parents, places and wires the new
 * object. The Tesewanfa and Boss loaders also wait on TesewanfaReady or BossReady, which the XML
 * coroutines set to 1 after refreshing a versioned local cache from StaticData.MAINURL.
 */
using UnityEngine;
using System.Collections;
using InterMsg;
using InterSource;
using System.IO;

public partial class UIMsgReceive : MonoBehaviour
{

    /// <summary>
    /// Records which panel is being opened and queues its bundle. The value written to UIPanelState
    /// and the flag set here are exactly what the matching load method checks later, so the two
    /// must stay paired. For example, "QHLB" sets UIPanelState to UIMsgReceive.QHLB and
    /// QHLBopenFlag, and loadQHLB builds nothing unless both still hold when the prefab arrives.
    /// </summary>
    public void loadAssetBundle(string objname, AssetInfo.loadAssetBundleComplete cbfunc, object param)
    {
        // While smelterTipsPanel exists, only smelterBar, RevivalPanel, TeamInvitePanel,
        // TeamReqPanel, VIPAlertPanel and HDTSPanel get through. Any other name returns early and
        // no job is queued. For example, "MallPanel" requested with the tips open is dropped here.
        if (smelterTipsPanel != null && objname != "smelterBar" && objname != "RevivalPanel" && objname != "TeamInvitePanel" && objname != "TeamReqPanel" && objname != "VIPAlertPanel" && objname !="HDTSPanel")
        {
            // With smelterPanel also present, the state is put back to 6, the same value the
            // smelterBar case writes, so the state again names the smelter. Without it, the
            // background is hidden and the state cleared to 0.
            if (smelterPanel != null)
            {
                UIPanelState = 6;
            }
            else
            {
                _BGController.HideBG();
                UIPanelState = 0;
            }
            return;
        }
        // When some panel state is set and SecPanel is true, PanelOut(true) runs before the new
        // state overwrites the old one. A request for "AifengCenterPanel" skips this step.
        if (UIPanelState != 0 && SecPanel && objname != "AifengCenterPanel")
        {
            PanelOut(true);
        }
        // Most cases write a named constant, but AttributePanel, FriendsPanel, TeamPanel,
        // EquipPanel, SkillPanel, smelterBar, SpiritPanel, RankingPanel and MallPanel write the
        // literals 1, 2, 3, 4, 5, 6, 7, 8 and 9. A value chosen for a new case should not equal a
        // state already checked by another load method.
        switch (objname)
        {
            case "QHLB":
                UIPanelState = UIMsgReceive.QHLB;
                QHLBopenFlag = true;
                break;
            case "KFYL":
                UIPanelState = UIMsgReceive.KFYL;
                KFYLopenFlag = true;
                break;
            case "ZJJN":
                UIPanelState = UIMsgReceive.ZJJN;
                ZJJNopenFlag = true;
                break;
            case "QWFW":
                UIPanelState = UIMsgReceive.QWFW;
                QWFWopenFlag = true;
                break;
            case "ZGBQ":
                UIPanelState = UIMsgReceive.ZGBQ;
                ZGBQopenFlag = true;
                break;
            case "ZZHY":
                UIPanelState = UIMsgReceive.ZZHY;
                ZZHYopenFlag = true;
                break;
            case "RCHD":
                UIPanelState = UIMsgReceive.RCHD;
                RCHDopenFlag = true;
                break;
            case "ActivityPanel":
                UIPanelState = UIMsgReceive.ACTIVITY;
                ActivityFlag = true;
                // Many cases call DisplayMap.HidePlayer(true) and others do not; for example,
                // QHLB, FriendsPanel and ToastPanel leave it alone. A new case should copy
                // whichever group it belongs to.
                DisplayMap.HidePlayer(true);
                break;
            case "TeseWanfaPanel":
                // Both outcomes load the same "TeseWanfaPanel" bundle, and TeseOrBoss picks which
                // loader will accept it. Values 0 and 2 select the Tesewanfa state and 1 selects
                // the Boss state. Any other value changes neither state nor flag, yet HidePlayer
                // still runs and the bundle is still queued.
                switch (TeseOrBoss)
                {
                    case 0:
                    case 2:
                        UIPanelState = UIMsgReceive.TESEWANFA;
                        TesewanfaPanelopenFlag = true;
                        break;
                    case 1:
                        UIPanelState = UIMsgReceive.BOSSITEM;
                        bossOpenFlag = true;
                        break;
                    default:
                        break;
                }
                DisplayMap.HidePlayer(true);
                break;
            case "AttributePanel":
                UIPanelState = 1;
                AttributeopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "MedalPanel":
                UIPanelState = UIMsgReceive.MEDAL;
                MedalopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "EquipPanel":
                UIPanelState = 4;
                EquipopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "PortableShop":
                UIPanelState = UIMsgReceive.PORTABLESHOP;
                PortableShopFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            // The state stays DEPOT, but objname is rewritten, so the bundle actually fetched is
            // EquipPanel.assetbundle. SellPanel and BonusDepotPanel do the same.
            case "DepotPanel":
                UIPanelState = UIMsgReceive.DEPOT;
                objname = "EquipPanel";
                DepotopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "SellPanel":
                UIPanelState = UIMsgReceive.SELL;
                objname = "EquipPanel";
                SellFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "WingPanel":
                UIPanelState = UIMsgReceive.WING;
                mWingFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "TransactionPanel":
                UIPanelState = UIMsgReceive.TRANSACTION;
                TransactionFlag = true;
                break;
            case "OtherPlayerProperty":
                UIPanelState = UIMsgReceive.PLAYERPROPERTY;
                PlayerPropertyFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "BonusPanel":
                UIPanelState = UIMsgReceive.BONUS;
                bonusopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "BonusDepotPanel":
                UIPanelState = UIMsgReceive.BONUSDEPOT;
                objname = "EquipPanel";
                bonusdepotopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "BonusItemPanel":
                UIPanelState = UIMsgReceive.BONUSITEM;
                bonusitemopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            // This case clears SecPanel. Until something sets it true again, the next request
            // skips the PanelOut step at the top, because that step requires SecPanel.
            case "FriendsPanel":
                UIPanelState = 2;
                SecPanel = false;
                FriendsopenFlag = true;
                break;
            case "GuildPanel":
                UIPanelState = UIMsgReceive.GUILD;
                GuildopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "RankingPanel":
                UIPanelState = 8;
                RankopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "VIPPanel":
                UIPanelState = UIMsgReceive.VIP;
                vipopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "BMPPanel":
                UIPanelState = UIMsgReceive.CHONGZHI;
                bmpopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "FUNPanel":
                UIPanelState = UIMsgReceive.FUN;
                funopenFlag = true;
                break;
            case "SettingPanel":
                UIPanelState = UIMsgReceive.SET;
                SetopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "SkillPanel":
                UIPanelState = 5;
                SkillopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "SpiritPanel":
                UIPanelState = 7;
                SpiritopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "TeamPanel":
                UIPanelState = 3;
                TeamopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "ToastPanel":
                UIPanelState = UIMsgReceive.TOAST;
                ToastopenFlag = true;
                break;
            case "MallPanel":
                UIPanelState = 9;
                MallopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "smelterBar":
                UIPanelState = 6;
                SmelteropenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "ChattingPanel":
                UIPanelState = UIMsgReceive.CHAT;
                ChatopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "SpriteTower":
                UIPanelState = UIMsgReceive.SPRITETOWER;
                SpriteToweropenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "NpcMapPanel":
                UIPanelState = UIMsgReceive.NPCMAPPANEL;
                NpcMapopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "HookPanel":
                UIPanelState = UIMsgReceive.HOOKPANEL;
                HookopenFlag = true;
                break;
            case "GiftPanel":
                UIPanelState = UIMsgReceive.GIFTPANEL;
                GiftopenFlag = true;
                break;
            case "TaskPanel":
                UIPanelState = UIMsgReceive.TASKPANEL;
                TaskopenFlag = true;
                break;
            case "RCHDTips":
                UIPanelState = UIMsgReceive.RCHDTIPS;
                RCHDtipsFlag = true;
                break;
            case "LivenessPanel":
                UIPanelState = UIMsgReceive.LIVENESS;
                LivenessFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "7DayPanel":
                UIPanelState = UIMsgReceive.SEVENDAY;
                sevendayFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "CZJiangLiPanel":
                UIPanelState = UIMsgReceive.CZJL;
                CzJlFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "SignInPanel":
                UIPanelState = UIMsgReceive.EVERYDAY;
                everydayFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "SQSJPanel":
                UIPanelState = UIMsgReceive.SHENQI;
                shenqiFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "shouchongPanel":
                UIPanelState = UIMsgReceive.SHOUCHONG;
                shouchongFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "svipPanel":
                UIPanelState = UIMsgReceive.SVIP;
                svipFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "chaozhiPanel":
                UIPanelState = UIMsgReceive.CHAOZHI;
                chaozhiFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "TransferPanel":
                UIPanelState = UIMsgReceive.TRANSFER;
                transferFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "JiJinPanel":
                UIPanelState = UIMsgReceive.JIJIN;
                JiJinFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "EmailPanel":
                UIPanelState = UIMsgReceive.EMAIL;
                EmailFlag = true;
                break;
            case "KaifuActivityPanel":
                UIPanelState = UIMsgReceive.KAIFU;
                KaifuPanelFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "GameInstructionPanel":
                // GameInstructionPanel and NewPlayerTips set a state but no open flag.
                UIPanelState = UIMsgReceive.GAMEINST;
                break;
            case "NewPlayerTips":
                UIPanelState = UIMsgReceive.NEWPLAYERTIPS;
                break;
            case "FULIPanel":
                UIPanelState = UIMsgReceive.FULI;
                fuliFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "9UGiftPanel":
                UIPanelState = UIMsgReceive.JYGIFT;
                jyopenFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "SiHuoPanel":
                UIPanelState = UIMsgReceive.SIHUO;
                sihuoFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            // The tip cases write TipsPanelState instead, leaving UIPanelState as it was, so the
            // panel state recorded before the tip is kept.
            case "ActivityTipsPanel":
                TipsPanelState = UIMsgReceive.ACTIPS;
                ActTipsopenFlag = true;
                break;
            case "ActivateTipsPanel":
                TipsPanelState = UIMsgReceive.AVATIPS;
                AcvaTipsopenFlag = true;
                break;
            case "ChangItemTipsPanel":
                TipsPanelState = UIMsgReceive.CITIPS;
                ChangTipsopenFlag = true;
                break;
            case "EquipTipsPanel":
                TipsPanelState = UIMsgReceive.EQTIPS;
                EquipTipsopenFlag = true;
                break;
            case "TaskTipsPanel":
                TipsPanelState = UIMsgReceive.TSTIPS;
                TaskTipsopenFlag = true;
                break;
            case "VIPAlertPanel":
                TipsPanelState = UIMsgReceive.VIPALERT;
                VipAlertFlag = true;
                break;
            case "HDTSPanel":
                TipsPanelState = UIMsgReceive.HDTSMSG;
                HdtsFlag = true;
                break;
            // These five cases only raise a flag and touch neither state.
            case "FBCOUNTTIME":
                fbcountopenFlag = true;
                break;
            case "PKCOUNTTIME":
                pkcountopenFlag = true;
                break;
            case "ZYZPanel":
                zyzopenFlag = true;
                break;
            case "TeamInvitePanel":
                TeamInviteopenFlag = true;
                break;
            case "TeamReqPanel":
                TeamReqopenFlag = true;
                break;
            // Unlike the tip panels above, SmelterTips and GuildTipsPanel replace UIPanelState
            // itself.
            case "SmelterTips":
                UIPanelState = UIMsgReceive.SMELTERTIPS;
                SmelterTipsFlag = true;
                break;
            case "GuildTipsPanel":
                UIPanelState = UIMsgReceive.GUILDTIPS;
                GuildTipsFlag = true;
                break;
            case "rechargeActivity":
                UIPanelState = UIMsgReceive.RECHARGEACTIVITY;
                rechargeActivityFlag = true;
                break;
            case "OfflinePanel":
                UIPanelState = UIMsgReceive.OFFLINE;
                offLineFlag = true;
                break;
            case "MountPanel":
                UIPanelState = UIMsgReceive.MOUNT;
                MountFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "ZhuanShengShiZhe":
                UIPanelState = UIMsgReceive.ZHUANSHENGSHIZHE;
                ZhuanShengShiZheFlag = true;
                break;
            case "ZhuanShengSuccessPrefab":
                UIPanelState = UIMsgReceive.ZHUANSHENGSUCCESS;
                ZhuanShengSuccessFlag = true;
                break;
            case "EightDiagramsPanel":
                UIPanelState = UIMsgReceive.EIGHTDIAGRAMS;
                eightDiagramsOpenFlag = true;
                break;
            case "ImperialHegemonyPanel":
                UIPanelState = UIMsgReceive.IMPERIALHEGEMONY;
                impHegemonyOpenFlag = true;
                break;
            case "ChouJiangPanel":
                UIPanelState = UIMsgReceive.CHOUJIANG;
                choujiangOpenFlag = true;
                break;
        }
        // A name with no matching case still reaches this point with its state untouched. The path
        // is built from objname: "MallPanel" becomes Global.ASSERT_PATH + "MallPanel.assetbundle".
        string path = Global.ASSERT_PATH + objname + ".assetbundle";
        // The job carries the callback and param through unchanged; the callback receives that
        // same param, and several loaders cast it to int. It is tagged as a PANEL task before
        // _addJob queues it.
        AssetInfo task = new AssetInfo(path, cbfunc, param);
        task.tasktype = TaskType.PANEL;
        _addJob(task);
    }

    /// <summary>
    /// Records the bundle path for a state. States listed in _ignoreList are never recorded. A
    /// state seen again has its path overwritten, so the last call wins; for example, state 9
    /// recorded with path A and then path B keeps B.
    /// </summary>
    void AddStateToUrlMap(int state, string path)
    {
        if (_ignoreList.Contains(state))
        {
            return;
        }
        if (stateUrlMap.ContainsKey(state))
        {
            stateUrlMap[state] = path;
        }
        else
        {
            stateUrlMap.Add(state, path);
        }
    }

    void loadQHLB(Object prefab, object param)
    {
        // Three guards: the state still names this panel, its flag is set, and no instance exists.
        // A prefab that arrives after the user moved to another panel, or a second load of the
        // same panel, therefore creates nothing.
        if (UIPanelState == UIMsgReceive.QHLB && QHLBopenFlag && qhlbPanel == null)
        {
            // The instance is kept in qhlbPanel, and that field going non-null is what blocks a
            // duplicate on the next load.
            qhlbPanel = Instantiate(prefab) as GameObject;
            Global.UIOpenSound();
            // Assigning transform.parent keeps the world transform, so scale and position are
            // reset in local space right after. That makes the panel sit at the parent's origin at
            // unit scale.
            qhlbPanel.transform.parent = this.BGController.transform;
            qhlbPanel.transform.localScale = Vector3.one;
            qhlbPanel.transform.localPosition = Vector3.zero;
            JiaZai.SetActive(false);
            _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITQHLBPANEL;
            QHLB script = qhlbPanel.GetComponent<QHLB>();
            script._UIMsgReceive = this;
            // param must be a boxed int here. Unboxing null or any other type throws, and then the
            // rest of the setup does not run.
            script.mFromID = (int)param;
            // Reports the opening with the key "qhlb" and "100". The other loaders follow the same
            // pattern with their own key.
            Global.mInterClient.IconTalk("qhlb",string.Empty,"100");
        }
    }

    void loadCHOUJIANG(Object prefab, object param)
    {
        // Besides the usual guards, this loader does not hide JiaZai, does not set OutTarget and
        // does not read param. It places the panel 10 units above the parent's origin.
        if (UIPanelState == UIMsgReceive.CHOUJIANG && choujiangOpenFlag && this.ChouJiangPanel == null)
        {
            this.ChouJiangPanel = Instantiate(prefab) as GameObject;
            Global.UIOpenSound();
            this.ChouJiangPanel.transform.parent = this.BGController.transform;
            this.ChouJiangPanel.transform.localScale = Vector3.one;
            this.ChouJiangPanel.transform.localPosition = new Vector3(0f, 10, 0f);
            ChouJiangPanel script = this.ChouJiangPanel.GetComponent<ChouJiangPanel>();
            script._UIMsgReceive = this;
        }
    }
    /// <summary>
    /// 开服有利UI
    /// </summary>
    void loadKFYL(Object prefab, object param)
    {
        // Offsets the panel 28 units down. Instead of IconTalk, it requests VcoinShopList with the
        // KFYL state and 0. JiaZai is left as it is.
        if (UIPanelState == UIMsgReceive.KFYL && KFYLopenFlag && kfylPanel == null)
        {
            kfylPanel = Instantiate(prefab) as GameObject;
            Global.UIOpenSound();
            kfylPanel.transform.parent = this.BGController.transform;
            kfylPanel.transform.localScale = Vector3.one;
            kfylPanel.transform.localPosition = new Vector3(0, -28, 0);
            _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITKFYLPANEL;
            KFYL script = kfylPanel.GetComponent<KFYL>();
            script._UIMsgReceive = this;
            script.mFromID = (int)param;
            Global.mInterClient.VcoinShopList(UIMsgReceive.KFYL, 0);
        }
    }

    void loadZJJN(Object prefab, object param)
    {
        // Same pattern as loadQHLB, except that JiaZai is not hidden. param is still cast to int
        // for mFromID.
        if (UIPanelState == UIMsgReceive.ZJJN && ZJJNopenFlag && zjjnPanel == null)
        {
            zjjnPanel = Instantiate(prefab) as GameObject;
            Global.UIOpenSound();
            zjjnPanel.transform.parent = this.BGController.transform;
            zjjnPanel.transform.localScale = Vector3.one;
            zjjnPanel.transform.localPosition = Vector3.zero;
            _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITZJJNPANEL;
            ZJJN script = zjjnPanel.GetComponent<ZJJN>();
            script._UIMsgReceive = this;
            script.mFromID = (int)param;
            Global.mInterClient.IconTalk("zjjn", string.Empty, "100");
        }
    }

    void loadQWFW(Object prefab, object param)
    {
        // Same shape as loadZJJN, with its own exit target and IconTalk key.
        if (UIPanelState == UIMsgReceive.QWFW && QWFWopenFlag && qwfwPanel == null)
        {
            qwfwPanel = Instantiate(prefab) as GameObject;
            Global.UIOpenSound();
            qwfwPanel.transform.parent = this.BGController.transform;
            qwfwPanel.transform.localScale = Vector3.one;
            qwfwPanel.transform.localPosition = Vector3.zero;
            _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITQWFWPANEL;
            QWFW script = qwfwPanel.GetComponent<QWFW>();
            script._UIMsgReceive = this;
            script.mFromID = (int)param;
            Global.mInterClient.IconTalk("qwfw", string.Empty, "100");
        }
    }

    void loadZGBQ(Object prefab, object param)
    {
        // Same shape as loadZJJN, with the ZGBQ exit target and key.
        if (UIPanelState == UIMsgReceive.ZGBQ && ZGBQopenFlag && zgbqPanel == null)
        {
            zgbqPanel = Instantiate(prefab) as GameObject;
            Global.UIOpenSound();
            zgbqPanel.transform.parent = this.BGController.transform;
            zgbqPanel.transform.localScale = Vector3.one;
            zgbqPanel.transform.localPosition = Vector3.zero;
            _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITZGBQPANEL;
            ZGBQ script = zgbqPanel.GetComponent<ZGBQ>();
            script._UIMsgReceive = this;
            script.mFromID = (int)param;
            Global.mInterClient.IconTalk("zgbq", string.Empty, "100");
        }
    }

    void loadZZHY(Object prefab, object param)
    {
        // Same shape again, but the IconTalk key sent is "svip" rather than one built from the
        // panel name.
        if (UIPanelState == UIMsgReceive.ZZHY && ZZHYopenFlag && zzhyPanel == null)
        {
            zzhyPanel = Instantiate(prefab) as GameObject;
            Global.UIOpenSound();
            zzhyPanel.transform.parent = this.BGController.transform;
            zzhyPanel.transform.localScale = Vector3.one;
            zzhyPanel.transform.localPosition = Vector3.zero;
            _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITZZHYPANEL;
            ZZHY script = zzhyPanel.GetComponent<ZZHY>();
            script._UIMsgReceive = this;
            script.mFromID = (int)param;
            Global.mInterClient.IconTalk("svip", string.Empty, "100");
        }
    }
    /// <summary>
    /// 日常活动
    /// </summary>
    void loadRCHD(Object prefab, object param)
    {
        // This panel goes under Windows rather than BGController. No OutTarget is set and param is
        // not read.
        if (UIPanelState == UIMsgReceive.RCHD && RCHDopenFlag && rchdPanel == null)
        {
            rchdPanel = Instantiate(prefab) as GameObject;
            Global.UIOpenSound();
            rchdPanel.transform.parent = Windows.transform;
            rchdPanel.transform.localScale = Vector3.one;
            rchdPanel.transform.localPosition = Vector3.zero;
            JiaZai.SetActive(false);
            Global.mInterClient.IconTalk("rchd", string.Empty, "100");
        }
    }

    IEnumerator loadTesewanfaXml()
    {
        // The version file decides whether the cached XML is refreshed. A failed request only
        // logs, and the existing cache stays in use.
        WWW getVersion = new WWW(StaticData.MAINURL + "data/xml/TesewanfaXml_lytx/version.inf");
        yield return getVersion;
        if (getVersion.error == null)
        {
            string v = getVersion.text;
            int newVersion = 0;
            // A stored version defaults to 0, so on a first run any positive server version
            // triggers a download.
            int oldVersion = PlayerPrefs.GetInt("TesewanfaVersion", 0);
            // Text that does not parse as an int skips the refresh entirely, and the stored
            // version stays unchanged.
            if (int.TryParse(v, out newVersion))
            {
                string directoryPath = StaticData.SavePath + "/cache/data/xml/TesewanfaXml/";
                // Downloads happen only for a strictly newer version. For example, stored 3 and
                // server "4" refresh, while stored 4 and server "4" do nothing.
                if (newVersion > oldVersion)
                {
                    // Creating the directory first makes sure the cache folder exists before the
                    // files are written into it. CreateDirectory does nothing if the folder
                    // already exists.
                    Directory.CreateDirectory(directoryPath);
                    // All three requests start before any yield, so they download together. The
                    // yields that follow only wait for each to finish in turn.
                    WWW rchd = new WWW(StaticData.MAINURL + "data/xml/TesewanfaXml_lytx/rchd.xml");
                    WWW fbxt = new WWW(StaticData.MAINURL + "data/xml/TesewanfaXml_lytx/fbxt.xml");
                    WWW mrrw = new WWW(StaticData.MAINURL + "data/xml/TesewanfaXml_lytx/mrrw.xml");
                    yield return rchd;
                    if (rchd.error == null)
                    {
                        Global.WriteBytes(StaticData.SavePath + "/cache/data/xml/TesewanfaXml/rchd.xml", rchd.bytes);
                    }
                    yield return fbxt;
                    if (fbxt.error == null)
                    {
                        Global.WriteBytes(StaticData.SavePath + "/cache/data/xml/TesewanfaXml/fbxt.xml", fbxt.bytes);
                    }
                    yield return mrrw;
                    if (mrrw.error == null)
                    {
                        Global.WriteBytes(StaticData.SavePath + "/cache/data/xml/TesewanfaXml/mrrw.xml", mrrw.bytes);
                    }
                    // The version is saved only when all three files succeeded. If fbxt fails,
                    // rchd and mrrw are still written, but the stored version stays at 3, so the
                    // next run fetches all three again.
                    if (rchd.error == null && fbxt.error == null && mrrw.error == null)
                    {
                        PlayerPrefs.SetInt("TesewanfaVersion", newVersion);
                    }
                }
            }
        }
        else
        {
            Debug.Log("loadTesewanfaXmlError:" + getVersion.error);
        }
        // Ready whether or not the version request succeeded: the panel then opens on what is
        // cached.
        TesewanfaReady = 1;
    }

    IEnumerator loadBossXml()
    {
        // Same flow as loadTesewanfaXml, but for the two boss files, stored under the key
        // "BossVersion".
        WWW getVersion = new WWW(StaticData.MAINURL + "data/xml/BossXml_lytx/version.inf");
        yield return getVersion;
        if (getVersion.error == null)
        {
            string v = getVersion.text;
            int newVersion = 0;
            int oldVersion = PlayerPrefs.GetInt("BossVersion", 0);
            if (int.TryParse(v, out newVersion))
            {
                string directoryPath = StaticData.SavePath + "/cache/data/xml/BossXml/";
                if (newVersion > oldVersion)
                {
                    Directory.CreateDirectory(directoryPath);
                    // Both requests start before either yield, so they download together.
                    WWW jyboss = new WWW(StaticData.MAINURL + "data/xml/BossXml_lytx/jyboss.xml");
                    WWW sjboss = new WWW(StaticData.MAINURL + "data/xml/BossXml_lytx/sjboss.xml");
                    yield return jyboss;
                    if (jyboss.error == null)
                    {
                        Global.WriteBytes(StaticData.SavePath + "/cache/data/xml/BossXml/jyboss.xml", jyboss.bytes);
                    }
                    yield return sjboss;
                    if (sjboss.error == null)
                    {
                        Global.WriteBytes(StaticData.SavePath + "/cache/data/xml/BossXml/sjboss.xml", sjboss.bytes);
                    }
                    // As with Tesewanfa, a partial failure leaves BossVersion unchanged, so the
                    // next run retries both files.
                    if (jyboss.error == null && sjboss.error == null)
                    {
                        PlayerPrefs.SetInt("BossVersion", newVersion);
                    }
                }
            }
        }
        else
        {
            Debug.Log("loadBossXmlError:" + getVersion.error);
        }
        // As for Tesewanfa, ready even when the version request failed.
        BossReady = 1;
    }
    
    void loadTesewanfaPanel(Object prefab, object param)
    {
        // The wait for the XML runs as a coroutine, so this callback returns at once and the frame
        // is not blocked.
        StartCoroutine(loadTesewanfaAllResource(prefab, param));

    }

    IEnumerator loadTesewanfaAllResource(Object prefab, object param)
    {
        // This waits, one frame at a time, until loadTesewanfaXml marks the data ready. It does so
        // when it is done, also when the version request fails, so the panel opens on the cache.
        while (TesewanfaReady == 0)
        {
            // Yielding 0 resumes on the next frame.
            yield return 0;
        }
        // The state and flag are checked only after the wait, so a panel the user left while the
        // XML was loading is not created.
        if (UIPanelState == UIMsgReceive.TESEWANFA && TesewanfaPanelopenFlag && tesewanfaPanel == null)
        {
            tesewanfaPanel = Instantiate(prefab) as GameObject;
            tesewanfaPanel.name = "tesewanfaPanel";
            Global.UIOpenSound();
            // A param of 0 or 2 nests the panel inside NewRiChangPanel's mPanelTran. Any other
            // value places it under the background like the boss panel.
            if ((int)param == 0 || (int)param == 2)
            {
                // If NewRiChangPanel is missing, a message of type 13605 goes through uiToui
                // first. SendMessage runs its handler before returning, so the null check that
                // follows sees any panel it created.
                if (NewRiChangPanel == null)
                {
                    InterSource.Msgparam Msg = new InterSource.Msgparam();
                    Msg.msgType = 13605;
                    Global.mUIReceive.SendMessage("uiToui", Msg);
                }
                // If NewRiChangPanel is still null, the new object stays at the scene root. In
                // that case JiaZai and OutTarget are left unchanged.
                if (NewRiChangPanel != null)
                {
                    tesewanfaPanel.transform.parent = NewRiChangPanel.mPanelTran;
                    tesewanfaPanel.transform.localScale = Vector3.one;
                    tesewanfaPanel.transform.localPosition = Vector3.zero;
                    JiaZai.SetActive(false);
                    _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITNEWRICHANG;
                }
            }
            else
            {
                tesewanfaPanel.transform.parent = _BGController.transform;
                tesewanfaPanel.transform.localScale = Vector3.one;
                tesewanfaPanel.transform.localPosition = Vector3.zero;
                JiaZai.SetActive(false);
                _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITTESEWANFAPANEL;
            }
            TesewanfaPanel script = tesewanfaPanel.GetComponent<TesewanfaPanel>();
            // OpenPanel receives TeseOrBoss together with the original param.
            script.OpenPanel(TeseOrBoss, (int)param);
        }
        // The flag is reset on every run, even when the guard failed. A later open therefore waits
        // until the flag is set back to 1, which loadTesewanfaXml does when it finishes.
        TesewanfaReady = 0;
    }

    void loadBossPanel(Object prefab, object param)
    {
        // Runs as a coroutine so the wait for BossReady does not block.
        StartCoroutine(loadBossAllResource(prefab, param));
    }

    IEnumerator loadBossAllResource(Object prefab, object param)
    {
        // This waits until loadBossXml has finished checking the version, whether or not the
        // version request succeeded.
        while (BossReady == 0)
        {
            yield return 0;
        }
        // The guard is checked after the wait, for the same reason as in the Tesewanfa loader.
        if (UIPanelState == UIMsgReceive.BOSSITEM && bossOpenFlag && BOSSPanel == null)
        {
            BOSSPanel = Instantiate(prefab) as GameObject;
            BOSSPanel.name = "bossdiaoluoPanel";
            Global.UIOpenSound();
            BOSSPanel.transform.parent = _BGController.transform;
            BOSSPanel.transform.localScale = Vector3.one;
            BOSSPanel.transform.localPosition = Vector3.zero;
            JiaZai.SetActive(false);
            _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITBOSSPANEL;
            // The boss panel uses the same TesewanfaPanel component. It takes mFromID from param
            // and opens with -1 instead of a param value.
            TesewanfaPanel script = BOSSPanel.GetComponent<TesewanfaPanel>();
            script.mFromID = (int)param;
            script.OpenPanel(TeseOrBoss, -1);
        }
        // Reset unconditionally, so the next boss open waits for BossReady to become 1 again.
        BossReady = 0;
    }

    void loadBONUS(Object prefab, object param)
    {
        // Scaled to 0.94 and moved 25 units down. param is not read.
        if (UIPanelState == UIMsgReceive.BONUS && bonusopenFlag && bonusPanel == null)
        {
            bonusPanel = Instantiate(prefab) as GameObject;
            Global.UIOpenSound();
            bonusPanel.transform.parent = this.BGController.transform;
            bonusPanel.transform.localScale = new Vector3(0.94f, 0.94f, 1);
            bonusPanel.transform.localPosition = new Vector3(0, -25, 0);
            JiaZai.SetActive(false);
            _GamePanelOut.OutTarget = GamePanelOut.PanelName.CLOSEBONUS;
            TreasureDig script = bonusPanel.GetComponent<TreasureDig>();
            script._UIMsgReceive = this;
            Global.mInterClient.IconTalk("TreasureDig", string.Empty, "100");
        }
    }
    void loadBONUSITEM(Object prefab, object param)
    {
        // Uses the TreasureItem component. It reports with the same "TreasureDig" key as loadBONUS
        // but with "101" instead of "100".
        if (UIPanelState == UIMsgReceive.BONUSITEM && bonusitemopenFlag && BonusItemPanel == null)
        {
            BonusItemPanel = Instantiate(prefab) as GameObject;
            Global.UIOpenSound();
            BonusItemPanel.transform.parent = this.BGController.transform;
            BonusItemPanel.transform.localScale = Vector3.one;
            BonusItemPanel.transform.localPosition = Vector3.zero;
            JiaZai.SetActive(false);
            _GamePanelOut.OutTarget = GamePanelOut.PanelName.CLOSEBONUSITEM;
            TreasureItem script = BonusItemPanel.GetComponent<TreasureItem>();
            script._UIMsgReceive = this;
            Global.mInterClient.IconTalk("TreasureDig", string.Empty, "101");
        }
    }
    /// <summary>
    ///  七日好礼
    /// </summary>
    void loadSEVENDAY(Object prefab, object param)
    {
        // Shifted 10.5 units down. Like most loaders here, it needs param to be a boxed int for
        // mFromID.
        if (UIPanelState == UIMsgReceive.SEVENDAY && sevendayFlag && sevendayPanel == null)
        {
            sevendayPanel = Instantiate(prefab) as GameObject;
            Global.UIOpenSound();
            sevendayPanel.transform.parent = this.BGController.transform;
            sevendayPanel.transform.localScale = Vector3.one;
            sevendayPanel.transform.localPosition = new Vector3(0, -10.5f, 0);
            JiaZai.SetActive(false);
            _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUIT7DAYPANEL;
            SevenDay script = sevendayPanel.GetComponent<SevenDay>();
            script._UIMsgReceive = this;
            script.mFromID = (int)param;
            Global.mInterClient.IconTalk("qrhl", string.Empty, "100");
        }
    }

    void loadCzJl(Object prefab, object param)
    {
        // Here param must be an InterSource.Msgparam rather than an int; a boxed int would fail
        // the cast. The panel uses the same 10.5-unit offset as the seven-day panel, and JiaZai is
        // not hidden.
        if (UIPanelState == UIMsgReceive.CZJL && CzJlFlag && CzJlPanel == null)
        {
            CzJlPanel = Instantiate(prefab) as GameObject;
            Global.UIOpenSound();
            CzJlPanel.transform.parent = this.BGController.transform;
            CzJlPanel.transform.localScale = Vector3.one;
            CzJlPanel.transform.localPosition = new Vector3(0, -10.5f, 0);
            _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITCZJL;
            SevenDayCz script = CzJlPanel.GetComponent<SevenDayCz>();
            script._UIMsgReceive = this;
            // msgDirection becomes mFromID, and the param field chooses the report key. For
            // example, 0 sends "qtcz", 1 sends "dbcz", and any other value sends nothing.
            script.mFromID = ((InterSource.Msgparam)param).msgDirection;
            switch (((InterSource.Msgparam)param).param)
            {
                case 0:
                    Global.mInterClient.IconTalk("qtcz", string.Empty, "100");
                    break;
                case 1:
                    Global.mInterClient.IconTalk("dbcz", string.Empty, "100");
                    break;
            }
        }
    }

    #region 每日签到
    /// <summary>
    /// 每日签到
    /// </summary>
    void loadEVERYDAY(Object prefab, object param)
    {
        // The EveryDay component is kept in the mSignIn field instead of a local variable, so it
        // can still be reached after the panel opens.
        if (UIPanelState == UIMsgReceive.EVERYDAY && everydayFlag && everydayPanel == null)
        {
            everydayPanel = Instantiate(prefab) as GameObject;
            Global.UIOpenSound();
            everydayPanel.transform.parent = this.BGController.transform;
            everydayPanel.transform.localScale = Vector3.one;
            everydayPanel.transform.localPosition = Vector3.zero;
            JiaZai.SetActive(false);
            _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITEVERYDAYPANEL;
            mSignIn = everydayPanel.GetComponent<EveryDay>();
            mSignIn._UIMsgReceive = this;
            mSignIn.mFromID = (int)param;
            Global.mInterClient.IconTalk("meiriqiandao", string.Empty, "100");
        }
    }
    #endregion
}
