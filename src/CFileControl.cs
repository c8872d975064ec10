using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
#if UNITY_EDITOR    // 편집기인 경우
using UnityEditor;
#endif

public class CFileControl
{
    public enum e_LoginType : int
    {
        none = 0,
        google = 1,
        guest = 2
    }

    //안드로이드에서 외부 저장소에 사용할 경로
    string m_strAndroidFilePath = Application.persistentDataPath;

    e_LoginType m_eLoginType = e_LoginType.guest;

    object _lock = new object();

    bool m_bLoadAccount;
    // ===================================================================================
    // ===================================================================================
    public CFileControl()
    {
    }

    public void SaveAccount()
    {
        if (CSingleton<CClient>.Instance == null)
            return;

        CUserControl pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
        if (pUserControl == null)
            return;

        COptionControl pOptionControl = (COptionControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_OPTION_CONTROL);
        if (pOptionControl == null)
            return;

        CLanguageControl pLangControl = (CLanguageControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_LANG_CONTROL);
        if (pLangControl == null)
            return;

        CUser pUser = pUserControl.GetUser();
        if (pUser == null)
            return;

        lock (_lock)
        {
            XmlDocument pDoc = new XmlDocument();

            //xml 버전, 인코딩 방식, 독립형 유무
            XmlDeclaration xdec = pDoc.CreateXmlDeclaration("1.0", "UTF-8", "yes");
            pDoc.AppendChild(xdec);

            XmlElement pRoot = pDoc.CreateElement("root");

            XmlElement pNode = pDoc.CreateElement("login");
            pNode.SetAttribute("loginselect", pUser.bLoginSelect.ToString());
            pNode.SetAttribute("logintype", pUser.btLoginType.ToString());
            pRoot.AppendChild(pNode);

            pNode = pDoc.CreateElement("user");
            pNode.SetAttribute("userid", pUser.strID);
            pNode.SetAttribute("gold", pUser.iGold.ToString());
            pNode.SetAttribute("ticket", pUser.btTicket.ToString());
            pNode.SetAttribute("powder", pUser.iPowder.ToString());
            pNode.SetAttribute("questdate", pUser.iQuestDate.ToString());
            pNode.SetAttribute("questremove", pUser.iQuestRemove.ToString());
            pNode.SetAttribute("adsdate", pUser.dtAdsTime.ToString());
            ///////////////////////////////////////////
            for (int i = 0; i < pUser.pQuests.Count; i++)
            {
                XmlElement pChildNode = pDoc.CreateElement("quest");
                pChildNode.SetAttribute("index", pUser.pQuests[i].m_iQuestIndex.ToString());
                pChildNode.SetAttribute("count", pUser.pQuests[i].m_iCount.ToString());
                pNode.AppendChild(pChildNode);                
            }
            ///////////////////////////////////////////
            for (int i = 0; i < pUser.listItem.Count; i++)
            {
                XmlElement pChildNode = pDoc.CreateElement("inven");
                pChildNode.SetAttribute("index", pUser.listItem[i].index.ToString());
                pChildNode.SetAttribute("menu", pUser.listItem[i].menu.ToString());
                pChildNode.SetAttribute("part", pUser.listItem[i].part.ToString());
                pNode.AppendChild(pChildNode);
            }
            ///////////////////////////////////////////
            for (int i = 0; i < pUser.listTutorial.Count; i++)
            {
                XmlElement pChildNode = pDoc.CreateElement("tutorial");
                pChildNode.SetAttribute("group", pUser.listTutorial[i].ToString());
                pNode.AppendChild(pChildNode);
            }
            ///////////////////////////////////////////
            foreach (KeyValuePair<int, bool> pair in pUser.dicView)
            {
                XmlElement pChildNode = pDoc.CreateElement("view");
                pChildNode.SetAttribute("index", pair.Key.ToString());
                pChildNode.SetAttribute("visible", pair.Value.ToString());
                pNode.AppendChild(pChildNode);
            }
            pRoot.AppendChild(pNode);

            pNode = pDoc.CreateElement("userinfo");
            pNode.SetAttribute("icon", pUser.pUserInfo.IconIndex.ToString());
            if (!string.IsNullOrEmpty(pUser.pUserInfo.Nick))
                pNode.SetAttribute("nick", pUser.pUserInfo.Nick);
            pNode.SetAttribute("rank", pUser.pUserInfo.RankPoint.ToString());
            pNode.SetAttribute("age", pUser.pUserInfo.Age.ToString());
            pNode.SetAttribute("color", pUser.pUserInfo.RoundColor.ToString());
            pNode.SetAttribute("gender", pUser.pUserInfo.Gender);
            pNode.SetAttribute("about", pUser.pUserInfo.About);
            foreach (byte btIndex in pUser.pUserInfo.Insterests.Keys)
            {
                XmlElement pChildNode = pDoc.CreateElement("insterests");
                pChildNode.SetAttribute("index", btIndex.ToString());
                pChildNode.SetAttribute("insterest", pUser.pUserInfo.Insterests[btIndex]);
                pNode.AppendChild(pChildNode);
            }
            pRoot.AppendChild(pNode);

            pNode = pDoc.CreateElement("option");
            pNode.SetAttribute("bgm", ((byte)pOptionControl.eSound).ToString());
            pNode.SetAttribute("fx", ((byte)pOptionControl.eFx).ToString());
            pNode.SetAttribute("bgm_volume", pOptionControl.fBGMVolume.ToString());
            pNode.SetAttribute("fx_volume", pOptionControl.fFXVolume.ToString());
            pNode.SetAttribute("lang", ((byte)pLangControl.GetDefaultLang()).ToString());
            pNode.SetAttribute("draw", pOptionControl.bDownloadDraw.ToString());
            if (!string.IsNullOrEmpty(pOptionControl.strBgmSelect))
                pNode.SetAttribute("bgm_select", pOptionControl.strBgmSelect);
            pRoot.AppendChild(pNode);

            pNode = pDoc.CreateElement("pokes");
            pNode.SetAttribute("pokedate", pUser.iPokeDate.ToString());
            foreach (Guid pokeid in pUser.listPoke)
            {
                XmlElement pChildNode = pDoc.CreateElement("pokeuser");
                pChildNode.SetAttribute("pokeid", pokeid.ToString());
                pNode.AppendChild(pChildNode);
            }
            pRoot.AppendChild(pNode);

            pNode = pDoc.CreateElement("mutes");
            foreach (Guid mutetoid in pUser.listMute)
            {
                XmlElement pChildNode = pDoc.CreateElement("muteuser");
                pChildNode.SetAttribute("muteid", mutetoid.ToString());
                pNode.AppendChild(pChildNode);
            }
            pRoot.AppendChild(pNode);

            pDoc.AppendChild(pRoot);
            
            string strFile = "account.xml";
            string directory = CDefine.SaveFilePath();
            string path = directory + strFile;
            pDoc.Save(path);

            pDoc.RemoveAll();
            pDoc = null;
        }

        return;
    }

    public void LoadAccount()
    {
        string strFile = "account.xml";
        string directory = CDefine.SaveFilePath();
        string path = directory + strFile;

        if (!File.Exists(path))
        {
            SaveAccount();
            return;
        }

        if (CSingleton<CClient>.Instance == null)
            return;

        CUserControl pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
        if (pUserControl == null)
            return;

        COptionControl pOptionControl = (COptionControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_OPTION_CONTROL);
        if (pOptionControl == null)
            return;

        CLanguageControl pLangControl = (CLanguageControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_LANG_CONTROL);
        if (pLangControl == null)
            return;

        CUser pUser = pUserControl.GetUser();
        if (pUser == null)
            return;

        bool network_status = true;
        if (CSingletonMono<CNetwork>.Instance != null 
            && CSingletonMono<CNetwork>.Instance.network_status())
            network_status = false;

        lock (_lock)
        {
            XmlDocument pDoc = new XmlDocument();
            pDoc.XmlResolver = null;
            pDoc.Load(path);

            XmlElement pRoot = pDoc.DocumentElement;
            XmlNodeList pList = pRoot.ChildNodes;
            XmlNodeList pChildList = null;
            XmlAttributeCollection pCollection;

            for (int i = 0; i < pList.Count; i++)
            {
                switch (pList[i].Name)
                {
                    case "login":
                        {
                            pCollection = pList[i].Attributes;
                            foreach (XmlAttribute pAttr in pCollection)
                            {
                                if (string.IsNullOrEmpty(pAttr.Value))
                                    continue;

                                switch (pAttr.Name)
                                {
                                    case "loginselect":
                                        pUser.bLoginSelect = bool.Parse(pAttr.Value);
                                        break;
                                    case "logintype":
                                        pUser.btLoginType = byte.Parse(pAttr.Value);
                                        break;
                                }
                            }
                        }
                        break;
                    case "user":
                        {
                            pCollection = pList[i].Attributes;
                            int coin = 0;
                            int emerald = 0;
                            byte ticket = 0;
                            foreach (XmlAttribute pAttr in pCollection)
                            {
                                if (string.IsNullOrEmpty(pAttr.Value))
                                    continue;

                                switch (pAttr.Name)
                                {
                                    case "userid":
                                        pUser.strID = pAttr.Value;
                                        break;
                                    case "gold":
                                        coin = int.Parse(pAttr.Value);
                                        break;
                                    case "ticket":
                                        ticket = byte.Parse(pAttr.Value);
                                        break;
                                    case "powder":
                                        emerald = int.Parse(pAttr.Value);
                                        break;
                                    case "questdate":
                                        pUser.iQuestDate = int.Parse(pAttr.Value);
                                        break;
                                    case "questremove":
                                        pUser.iQuestRemove = int.Parse(pAttr.Value);
                                        break;
                                    case "adsdate":
                                        pUser.dtAdsTime = DateTime.Parse(pAttr.Value);
                                        break;
                                }
                            }
                            if (network_status)
                            {
                                pUser.iGold = coin;
                                pUser.iPowder = emerald;
                                pUser.btTicket = ticket;
                            }
                            //////////////////////////////////////////
                            pChildList = pList[i].ChildNodes;
                            for (int j = 0; j < pChildList.Count; j++)
                            {
                                pCollection = pChildList[j].Attributes;
                                switch (pChildList[j].Name)
                                {
                                    case "quest":
                                        {
                                            byte index = byte.MaxValue;
                                            int count = 0;

                                            foreach (XmlAttribute pAttr in pCollection)
                                            {
                                                if (string.IsNullOrEmpty(pAttr.Value))
                                                    continue;

                                                switch (pAttr.Name)
                                                {
                                                    case "index":
                                                        index = byte.Parse(pAttr.Value);
                                                        break;
                                                    case "count":
                                                        count = int.Parse(pAttr.Value);
                                                        break;
                                                }
                                            }

                                            CQuest pQuest = new CQuest(index);
                                            pQuest.m_iCount = count;
                                            pUser.UpdateQuest(pQuest);
                                        }
                                        break;
                                    case "inven":
                                        {
                                            int index = 0;
                                            byte menu = 0;
                                            byte part = 0;

                                            foreach (XmlAttribute pAttr in pCollection)
                                            {
                                                if (string.IsNullOrEmpty(pAttr.Value))
                                                    continue;

                                                switch (pAttr.Name)
                                                {
                                                    case "index":
                                                        index = int.Parse(pAttr.Value);
                                                        break;
                                                    case "menu":
                                                        menu = byte.Parse(pAttr.Value);
                                                        break;
                                                    case "part":
                                                        part = byte.Parse(pAttr.Value);
                                                        break;
                                                }
                                            }

                                            pUser.AddInvenItem(index, menu, part);
                                        }
                                        break;
                                    case "tutorial":
                                        {
                                            byte group = 0;

                                            foreach (XmlAttribute pAttr in pCollection)
                                            {
                                                if (string.IsNullOrEmpty(pAttr.Value))
                                                    continue;

                                                switch (pAttr.Name)
                                                {
                                                    case "group":
                                                        group = byte.Parse(pAttr.Value);
                                                        break;
                                                }
                                            }

                                            pUser.ClearTutorial(group);
                                        }
                                        break;
                                    case "view":
                                        {
                                            int index = 0;
                                            bool visible = true;

                                            foreach (XmlAttribute pAttr in pCollection)
                                            {
                                                if (string.IsNullOrEmpty(pAttr.Value))
                                                    continue;

                                                switch (pAttr.Name)
                                                {
                                                    case "index":
                                                        index = int.Parse(pAttr.Value);
                                                        break;
                                                    case "visible":
                                                        visible = bool.Parse(pAttr.Value);
                                                        break;
                                                }
                                            }

                                            pUser.UpdateItemView(index, visible);
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                    case "userinfo":
                        {
                            pCollection = pList[i].Attributes;
                            foreach (XmlAttribute pAttr in pCollection)
                            {
                                if (string.IsNullOrEmpty(pAttr.Value))
                                    continue;

                                switch (pAttr.Name)
                                {
                                    case "icon":
                                        pUser.pUserInfo.IconIndex = int.Parse(pAttr.Value);
                                        break;
                                    case "nick":
                                        pUser.pUserInfo.Nick = pAttr.Value;
                                        break;
                                    case "rank":
                                        pUser.pUserInfo.RankPoint = int.Parse(pAttr.Value);
                                        break;
                                    case "age":
                                        pUser.pUserInfo.Age = byte.Parse(pAttr.Value);
                                        break;
                                    case "color":
                                        pUser.pUserInfo.RoundColor = byte.Parse(pAttr.Value);
                                        break;
                                    case "gender":
                                        pUser.pUserInfo.Gender = pAttr.Value;
                                        break;
                                    case "about":
                                        pUser.pUserInfo.About = pAttr.Value;
                                        break;
                                }
                            }
                            //////////////////////////////
                            pChildList = pList[i].ChildNodes;

                            for (int j = 0; j < pChildList.Count; j++)
                            {
                                byte btIndex = byte.MaxValue;
                                string strInsterest = string.Empty;
                                pCollection = pChildList[j].Attributes;
                                switch (pChildList[j].Name)
                                {
                                    case "insterests":
                                        foreach (XmlAttribute pAttr in pCollection)
                                        {
                                            if (string.IsNullOrEmpty(pAttr.Value))
                                                continue;

                                            switch (pAttr.Name)
                                            {
                                                case "index":
                                                    btIndex = byte.Parse(pAttr.Value);
                                                    break;
                                                case "insterest":
                                                    strInsterest = pAttr.Value;
                                                    break;
                                            }
                                        }

                                        if (btIndex != byte.MaxValue)
                                            pUser.pUserInfo.SetInsterest(btIndex, strInsterest);
                                        break;
                                }
                            }
                        }
                        break;
                    case "option":
                        {
                            pCollection = pList[i].Attributes;
                            foreach (XmlAttribute pAttr in pCollection)
                            {
                                if (string.IsNullOrEmpty(pAttr.Value))
                                    continue;

                                switch (pAttr.Name)
                                {
                                    case "bgm":
                                        pOptionControl.eSound = (E_SOUND)byte.Parse(pAttr.Value);
                                        break;
                                    case "fx":
                                        pOptionControl.eFx = (E_FX)byte.Parse(pAttr.Value);
                                        break;
                                    case "bgm_volume":
                                        pOptionControl.fBGMVolume = float.Parse(pAttr.Value);
                                        break;
                                    case "fx_volume":
                                        pOptionControl.fFXVolume = float.Parse(pAttr.Value);
                                        break;
                                    case "bgm_select":
                                        pOptionControl.strBgmSelect = pAttr.Value;
                                        break;
                                    case "lang":
                                        pLangControl.SetDefaultLang((E_LANG)byte.Parse(pAttr.Value));
                                        break;
                                    case "draw":
                                        pOptionControl.bDownloadDraw = bool.Parse(pAttr.Value);
                                        break;
                                }
                            }
                            pOptionControl.SetSound();
                            pOptionControl.InitVolume();
                        }
                        break;
                    case "pokes":
                        {
                            pCollection = pList[i].Attributes;
                            int iPokeDate = 0;
                            foreach (XmlAttribute pAttr in pCollection)
                            {
                                if (string.IsNullOrEmpty(pAttr.Value))
                                    continue;

                                switch (pAttr.Name)
                                {
                                    case "pokedate":
                                        iPokeDate = int.Parse(pAttr.Value);
                                        break;
                                }
                            }

                            bool bReset = pUser.ResetPoke(iPokeDate);
                            if (bReset == false)
                            {
                                pChildList = pList[i].ChildNodes;
                                for (int j = 0; j < pChildList.Count; j++)
                                {
                                    pCollection = pChildList[j].Attributes;
                            
                                    foreach (XmlAttribute pAttr in pCollection)
                                    {
                                        if (string.IsNullOrEmpty(pAttr.Value))
                                            continue;

                                        switch (pAttr.Name)
                                        {
                                            case "pokeid":
                                                pUser.AddPoke(new Guid(pAttr.Value));
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case "mutes":
                        {
                            pUser.ResetMute();
                            pChildList = pList[i].ChildNodes;
                            for (int j = 0; j < pChildList.Count; j++)
                            {
                                pCollection = pChildList[j].Attributes;
                            
                                foreach (XmlAttribute pAttr in pCollection)
                                {
                                    if (string.IsNullOrEmpty(pAttr.Value))
                                        continue;

                                    switch (pAttr.Name)
                                    {
                                        case "muteid":
                                            pUser.AddMute(new Guid(pAttr.Value));
                                            break;
                                    }
                                }
                            }
                        }
                        break;
                }
            }

            pDoc.RemoveAll();
            pDoc = null;

            m_bLoadAccount = true;
        }
    }

    public void SaveDress(Action save_event = null)
    {
        if (CSingleton<CClient>.Instance == null)
            return;

        CGameControl pGameControl = (CGameControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_GAME_CONTROL);
        if (pGameControl == null)
            return;

        //////////////////////////////
        CUserControl pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
        if (pUserControl == null)
            return;

        Dictionary<e_layer, int> equips = pGameControl.UserEquip(pUserControl.UserID);
        Dictionary<int, int_vector2> stickers = pGameControl.UserSticker(pUserControl.UserID);

        lock (_lock)
        {
            XmlDocument pSaveDoc = new XmlDocument();

            //xml 버전, 인코딩 방식, 독립형 유무
            XmlDeclaration xdec = pSaveDoc.CreateXmlDeclaration("1.0", "UTF-8", "yes");
            pSaveDoc.AppendChild(xdec);

            XmlElement pSaveRoot = pSaveDoc.CreateElement("root");

            XmlElement pSaveNode = pSaveDoc.CreateElement("equips");
            ///////////////////////////////////////////
            foreach (int index in equips.Values)
            {
                XmlElement pSaveChildNode = pSaveDoc.CreateElement("equip");
                pSaveChildNode.SetAttribute("index", index.ToString());
                pSaveNode.AppendChild(pSaveChildNode);
            }
            pSaveRoot.AppendChild(pSaveNode);
            ///////////////////////////////////////////
            pSaveNode = pSaveDoc.CreateElement("stickers");
            foreach (int_vector2 pIndex in stickers.Values)
            {
                XmlElement pSaveChildNode = pSaveDoc.CreateElement("sticker");
                pSaveChildNode.SetAttribute("index", pIndex.index.ToString());
                pSaveChildNode.SetAttribute("x", pIndex.pos.x.ToString());
                pSaveChildNode.SetAttribute("y", pIndex.pos.y.ToString());
                pSaveNode.AppendChild(pSaveChildNode);
            }
            pSaveRoot.AppendChild(pSaveNode);

            pSaveDoc.AppendChild(pSaveRoot);

            string pstrFile = "dress_1.xml";
            string saveDirectory = CDefine.SaveFilePath();
            string savePath = saveDirectory + pstrFile;
            pSaveDoc.Save(savePath);

            pSaveDoc.RemoveAll();
            pSaveDoc = null;
        }

        if (save_event != null)
            save_event();

        return;
    }

    public void LoadDress(Action<List<int>, List<int_vector2>> dress_event)
    {
        string pstrFile = "dress_1.xml";
        string saveDirectory = CDefine.SaveFilePath();
        string savePath = saveDirectory + pstrFile;

        List<int> equip_list = new List<int>();
        List<int_vector2> sticker_list = new List<int_vector2>();

        if (!File.Exists(savePath))
        {
            SaveDress(null);

            dress_event(equip_list, sticker_list);
            return;
        }

        CGameControl pGameControl = (CGameControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_GAME_CONTROL);
        if (pGameControl == null)
            return;

        //////////////////////////////
        CUserControl pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
        if (pUserControl == null)
            return;

        lock (_lock)
        {
            XmlDocument pDoc = new XmlDocument();
            pDoc.XmlResolver = null;

            pDoc.Load(savePath);

            XmlElement pRoot = pDoc.DocumentElement;
            XmlNodeList pList = pRoot.ChildNodes;
            XmlNodeList pChildList = null;
            XmlAttributeCollection pCollection;

            for (int i = 0; i < pList.Count; i++)
            {
                switch (pList[i].Name)
                {
                    case "equips":
                        pChildList = pList[i].ChildNodes;
                        ///////////////////////////////////////
                        for (int j = 0; j < pChildList.Count; j++)
                        {
                            pCollection = pChildList[j].Attributes;
                        
                            foreach (XmlAttribute pAttr in pCollection)
                            {
                                if (string.IsNullOrEmpty(pAttr.Value))
                                    continue;

                                switch (pAttr.Name)
                                {
                                    case "index":
                                        equip_list.Add(int.Parse(pAttr.Value));
                                        break;
                                }
                            }
                        }
                        break;
                    case "stickers":
                        pChildList = pList[i].ChildNodes;
                        ///////////////////////////////////////
                        for (int j = 0; j < pChildList.Count; j++)
                        {
                            pCollection = pChildList[j].Attributes;

                            int_vector2 pInfo = new int_vector2();
                            pInfo.pos = Vector2.zero;
                        
                            foreach (XmlAttribute pAttr in pCollection)
                            {
                                if (string.IsNullOrEmpty(pAttr.Value))
                                    continue;

                                switch (pAttr.Name)
                                {
                                    case "index":
                                        pInfo.index = int.Parse(pAttr.Value);
                                        break;
                                    case "x":
                                        pInfo.pos.x = float.Parse(pAttr.Value);
                                        break;
                                    case "y":
                                        pInfo.pos.y = float.Parse(pAttr.Value);
                                        break;
                                }
                            }

                            sticker_list.Add(pInfo);
                        }
                        break;
                }
            }
            pDoc.RemoveAll();
            pDoc = null;
        }

        dress_event(equip_list, sticker_list);
        return;
    }

    public List<string> GetFileList(string extension = "")
    {
        string directory = CDefine.SaveFilePath();
        DirectoryInfo info = new DirectoryInfo(directory);
        List<string> dataList = new List<string>();
        try
        {
            FileInfo[] files = info.GetFiles();
            for (int i = 0; i < files.Length; ++i)
            {
                if (extension != string.Empty && !files[i].Extension.Equals(extension))
                    continue;

                dataList.Add(files[i].Name);
            }
        }
        catch (Exception)
        {
            
        }

        return dataList;
    }

    // ----------------------------------------------
    // Getter
    // ----------------------------------------------
    public string GetAndroidFilePath()
    {
        return m_strAndroidFilePath;
    }

    public e_LoginType eLoginType
    {
        get { return m_eLoginType; }
        set { m_eLoginType = value; }
    }

    public bool bLoadAccount
    {
        get { return m_bLoadAccount; }
    }
}
