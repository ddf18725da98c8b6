/*
 * Keeps a fixed list of API hosts paired with display labels and lets a Dropdown pick one. The
 * chosen host is written into App.Env.ApiHostName, NetWorkURL is pointed at it, and the dropdown
 * index is stored in PlayerPrefs under "SelectValue". urlList and urlListDisplay are parallel
 * lists: entry i of one labels entry i of the other.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChooseUrl : MonoBehaviour
{
    public Dropdown netWorkUrl;
    List<String> urlList = new List<string>();
    List<String> urlListDisplay= new List<string>();
    void Start()
    {
        gameObject.SetActive(false);
        //add host url
        urlList.Add("203.0.113.10");
        urlListDisplay.Add("241-外网83-原24服");
        urlList.Add("203.0.113.20");
        urlListDisplay.Add("241-外网80-正式服");
        urlList.Add("203.0.113.20:82");
        urlListDisplay.Add("241-外网82-开发服");
        urlList.Add("203.0.113.30");
        urlListDisplay.Add("云-外网-测试服");
        urlList.Add("192.168.2.242");
        urlListDisplay.Add("242-内网-开发服");
    }

    void Update()
    {

    }

    public void OnNetWorkUrlChange()
    {
        // netWorkUrl.value is used directly as an index into urlList, so the dropdown options must
        // be in list order, as InitChoose builds them.
        App.Env.ApiHostName = urlList[netWorkUrl.value];
        NetWorkURL.ChangeURLDomain("http://" + App.Env.ApiHostName);
        setPlayerPrefs();
    }

    void setPlayerPrefs()
    {
        PlayerPrefs.SetString("SelectValue", netWorkUrl.value.ToString());
        PlayerPrefs.Save();
    }

    int getPlayerPrefs()
    {
        if (PlayerPrefs.HasKey("SelectValue"))
        {
            // The index is saved as a string and parsed back; a stored value that is not an
            // integer makes int.Parse throw.
            netWorkUrl.value = int.Parse(PlayerPrefs.GetString("SelectValue"));
        }
        else
        {
            netWorkUrl.value = 0;
        }
        return netWorkUrl.value;
    }

    void InitChoose()
    {
        netWorkUrl.options.Clear();
        for (int i = 0; i < urlList.Count; i++)
        {
            Dropdown.OptionData _OptionData = new Dropdown.OptionData(urlListDisplay[i]);
            netWorkUrl.options.Add(_OptionData);
        }
        int tempIndex = getPlayerPrefs();
        netWorkUrl.captionText.text = urlListDisplay[netWorkUrl.value];
        OnNetWorkUrlChange();
    }
    
    

}
