/*
 * Data holders for the gacha menu: GachaItemData pairs one gacha record, given directly or built
 * from network rows, with its banner downloader and a buy callback, and GachaResultItemData
 * carries one drawn item's id and new flag.
 */
using System;

public class GachaItemData
{
    public MasterData.MasterGachaData GachaData;
    public UIRawImageDownload BannerObject;
    public System.Action<MasterData.MasterGachaData.GachaButtonData, GachaItem.BuyButtonType> BuyAction;

    public GachaItemData(MasterData.MasterGachaData data)
    {
        GachaData = data;
    }

    /// <summary>
    /// Rows are expected to share one gacha id: id, type and dates come from the first row, while
    /// the free flag, currency, play type and price come from each row in turn. ButtonId is the row
    /// index, so three rows give 0, 1 and 2. A null or empty array leaves GachaData null.
    /// </summary>
    public GachaItemData(NWGachaListGet.GachaInfo[] dataList, UIRawImageDownload bannerObject)
    {
        if( dataList == null || dataList.Length == 0)
        {
            return;
        }
        GachaData = new MasterData.MasterGachaData();
        GachaData.Id = dataList[0].gacha_id;
        GachaData.Type = (GachaDefs.GachaType)dataList[0].gacha_type;
        GachaData.ButtonDataList = new MasterData.MasterGachaData.GachaButtonData[dataList.Length];
        GachaData.StartDate = dataList[0].exist_start_date;
        GachaData.EndData = dataList[0].exist_end_date;
        for (int i = 0; i < dataList.Length; i++ )
        {
            GachaData.ButtonDataList[i] = new MasterData.MasterGachaData.GachaButtonData();
            GachaData.ButtonDataList[i].GachaId = dataList[0].gacha_id;
            GachaData.ButtonDataList[i].ButtonId = i;
            GachaData.ButtonDataList[i].GachaType = (GachaDefs.GachaType)dataList[0].gacha_type;
            GachaData.ButtonDataList[i].IsFree = dataList[i].rest_free;
            GachaData.ButtonDataList[i].CurrencyType= (GachaDefs.CurrencyType)dataList[i].currency;
            GachaData.ButtonDataList[i].PlayType = (GachaDefs.PlayType)dataList[i].play_type;
            GachaData.ButtonDataList[i].Price = dataList[i].price;
        }

        //バナー情報が設定されていたら時に追加する
        if (bannerObject != null)
        {
            BannerObject = bannerObject;
        }
    }
}

public class GachaResultItemData
{
    public int MasterId;
    public bool IsNew;

    /// <summary>
    /// decoId is stored as MasterId.
    /// </summary>
    public GachaResultItemData(int decoId, bool isNew)
    {
        MasterId = decoId;
        IsNew = isNew;
    }
}
