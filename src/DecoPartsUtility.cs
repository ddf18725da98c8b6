/*
 * Computes decoration part stats: the apple cost of strengthening, happy points by level, the
 * combo multiplier and combo count from copies placed in a world, the harvest interval and the
 * harvest cap. The happy point, interval and cap formulas scale with level minus one, so level 1
 * returns the master base value (times the rate for happy points). The combo functions read the
 * player's world, the placed parts and the master rate table through the singleton managers.
 * Intervals in seconds are split into day, hour, minute and second HarvestTime entries, each
 * rendered with its unit suffix, and joined into a short text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DecoPartsUtility 
{
    /// <summary>
    /// Pairs a count with its unit; GetTimeText appends the unit suffix to the number, e.g. 5
    /// minutes gives "5" followed by the minute suffix.
    /// </summary>
    private class HarvestTime
    {
        public enum TimeType
        {
            Day = 0,
            Hour,
            Min,
            Sec,
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="timeValue"></param>
        public HarvestTime( TimeType type , long timeValue)
        {
            this.Type = type;
            this.Time = timeValue;
        }

        /// <summary>
        /// 種別と時間を返す.
        /// </summary>
        /// <returns></returns>
        public string GetTimeText()
        {
            string text = this.Time.ToString();
            switch( this.Type )
            {
            case TimeType.Day :
                text += "天";
                break;
            case TimeType.Hour :
                text += "小时";
                break;
            case TimeType.Min :
                text += "分";
                break;
            case TimeType.Sec :
                text += "秒";
                break;
            }

            return text;
        }

        public TimeType Type;
        public long Time;
    }


    /// <summary>
    /// Apple cost multiplier used by GetNeedAppleNumForStrengthen.
    /// </summary>
    private const float StrengthNeedAppleCoeffcient = 7f; // アップルぎゅ～ん定数.

    private const float HappyPointCoeffcient = 0.2f;    // 理想郷ポイントぎゅ～ん定数.
    private const float HarvestSpeedCoeffcient = 0.026f;    // 収穫速度ぎゅ~ん定数.
    private const float HarvestValueMaxCoeffient = 5f;  // 最大収穫量ぎゅん定数.

    /// <summary>
    /// 強化で必要なアップル数を返す.
    /// </summary>
    /// <param name="targetRarity"></param>
    /// <param name="baseLevel"></param>
    /// <param name="expendLevel"></param>
    /// <returns></returns>
    static public int GetNeedAppleNumForStrengthen( int targetRarity , int baseLevel , int expendLevel )
    {
        int resultApple = 0;

        // Cost rises with the square of rarity and with the target level, and falls as the
        // material level rises, e.g. rarity 2, target level 3, material level 2 gives round(4 × 3
        // × 7 / 2) = 42.
        resultApple = Mathf.RoundToInt( Mathf.Pow( targetRarity , 2 ) * baseLevel * StrengthNeedAppleCoeffcient / expendLevel );

        return resultApple;
    }

    /// <summary>
    /// 理想郷ポイントを返す.
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    static public int GetHappyPointValue( MasterData.MasterDecopartsData data , int level , float rate = 1f )
    {
        if( data == null )
        {
            return 0;
        }

        float baseValue = data.HappyPoint;
        float rarity = data.Rarity;
        
        // Grows with the square of levels above 1, e.g. HappyPoint 10, rarity 2, level 3 gives 10
        // + 10 × 2 × 4 × 0.2 = 26, which is then multiplied by rate.
        float resultValue = ( baseValue + baseValue * rarity * Mathf.Pow( ( level - 1 ) , 2f) * HappyPointCoeffcient ) * rate;

        return (int)Mathf.Round( resultValue );
    }

    /// <summary>
    /// 理想郷ポイントコンボ倍率.
    /// </summary>
    /// <returns></returns>
    static public float GetHappyPointComboRate( MasterData.MasterDecopartsData data )
    {
        if( data == null )
        {
            return 1f;
        }
        
        if( App.SingletonMonoBehaviour<UserDataManager>.Instance == null || App.SingletonMonoBehaviour<UserDataManager>.Instance.Items == null )
        {
            return 1f;
        }

        int currentWorld = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld;

        // Stays 1 when the part has no combo type in this world, when no rate table exists, or
        // when the first tier is not reached.
        float resultRate = 1f;

        // 現在のワールドに対応するコンボタイプを取得
        int comboType = data.ComboTypeOnWorld( currentWorld );
        
        // コンボタイプがある場合は倍率を算出する
        if( comboType != 0 )
        {
            MasterData.MasterDecopartsHappyPointRateData dataList = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterDecopartsHappyPointRateList( comboType );

            // dataが存在しない場合
            if( dataList == null )
            {
                return 1f;
            }

            // コンボ数を算出
            int comboNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetOnRegionDecoPartsNum( currentWorld , AreaDefs.Region.Non , data.Id );

            // コンボ数を元に倍率を算出する
            for( int i = 0; i < dataList.RateList.Length; i++ )
            {
                // まだコンボに達していない場合は処理を終了する
                if( comboNum < dataList.RateList[i].Amount )
                {
                    // Tiers are taken in order and the last one reached wins, so they must be
                    // ascending by Amount; e.g. tiers (3, 120) and (5, 150) with 4 placed copies
                    // give 1.2.
                    break;
                }

                // Rate is a percentage, so 120 becomes 1.2.
                resultRate = dataList.RateList[i].Rate * 0.01f;
            }
        }

        return resultRate;
    }

    /// <summary>
    /// Same as GetHappyPointComboRate, but for the given world instead of the player's current one.
    /// </summary>
    static public float GetHappyPointComboRateByWorldId( int world , MasterData.MasterDecopartsData data )
    {
        if( data == null )
        {
            return 1f;
        }
        
        if( App.SingletonMonoBehaviour<UserDataManager>.Instance == null || App.SingletonMonoBehaviour<UserDataManager>.Instance.Items == null )
        {
            return 1f;
        }

        float resultRate = 1f;

        // 現在のワールドに対応するコンボタイプを取得
        int comboType = data.ComboTypeOnWorld( world );
        
        // コンボタイプがある場合は倍率を算出する
        if( comboType != 0 )
        {
            MasterData.MasterDecopartsHappyPointRateData dataList = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterDecopartsHappyPointRateList( comboType );

            // dataが存在しない場合
            if( dataList == null )
            {
                return 1f;
            }

            // コンボ数を算出
            int comboNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetOnRegionDecoPartsNum( world , AreaDefs.Region.Non , data.Id );

            // コンボ数を元に倍率を算出する
            for( int i = 0; i < dataList.RateList.Length; i++ )
            {
                // まだコンボに達していない場合は処理を終了する
                if( comboNum < dataList.RateList[i].Amount )
                {
                    break;
                }

                resultRate = dataList.RateList[i].Rate * 0.01f;
            }
        }

        return resultRate;
    }

    /// <summary>
    /// 理想郷ポイントのコンボ数を返す
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    static public int GetHappyPointComboNum( MasterData.MasterDecopartsData data ) 
    {
        if( data == null )
        {
            return 0;
        }
        
        if( App.SingletonMonoBehaviour<UserDataManager>.Instance == null || App.SingletonMonoBehaviour<UserDataManager>.Instance.Items == null )
        {
            return 0;
        }

        int currentWorld = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld;
        // Counts copies with this part's ID via GetOnRegionDecoPartsNum only when the part has a
        // combo type in the current world; otherwise the count is 0.
        int comboNum = 0;
       
        // 現在のワールドに対応するコンボタイプを取得
        int comboType = data.ComboTypeOnWorld( currentWorld );
        
        // コンボタイプがある場合は倍率を算出する
        if( comboType != 0 )
        {
            // コンボ数を算出
            comboNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetOnRegionDecoPartsNum( currentWorld , AreaDefs.Region.Non , data.Id );
        }

        return comboNum;
    }

    /// <summary>
    /// 普通の収穫速度を文字列を返す.
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    static public string GetHervetSpeedText( MasterData.MasterDecopartsData data , int level )
    {
        if( data == null )
        {
            return "--";
        }

        int baseValue = data.HarvestAddingSpeed_s;

        // Each level above 1 shortens the interval by 2.6% of the base, truncated to whole
        // seconds, e.g. base 3600 at level 11 gives 3600 − 936 = 2664, shown as 44 minutes 24
        // seconds.
        long speed = (long)( baseValue - baseValue * ( ( level - 1 ) * HarvestSpeedCoeffcient ) );

        return GetHervetSpeedText( speed );
    }

    /// <summary>
    /// 秒からもろもろ変換.
    /// </summary>
    /// <param name="totalTime_s"></param>
    static public string GetHervetSpeedText( long totalTime_s )
    {
        long totalSec = totalTime_s;
        List<HarvestTime> buffer = new List<HarvestTime>();

        // 天
        long temp;
        // A day is 86400 seconds, an hour 3600 and a minute 60; each step keeps the remainder for
        // the next, smaller unit.
        temp = totalTime_s / 86400;
        totalSec = totalTime_s % 86400;
        buffer.Add( new HarvestTime( HarvestTime.TimeType.Day , temp ) );

        // 時
        temp = totalSec / 3600;
        totalSec = totalSec % 3600;
        buffer.Add( new HarvestTime( HarvestTime.TimeType.Hour , temp ) );

        // 分
        temp = totalSec / 60;
        totalSec = totalSec % 60;
        buffer.Add( new HarvestTime( HarvestTime.TimeType.Min , temp ) );

        // 秒
        temp = totalSec;
        buffer.Add( new HarvestTime( HarvestTime.TimeType.Sec , temp ) );

        // 文字列を生成する.
        string retText = string.Empty;

        int addCount = 0;

        // Emits the first non-zero unit and at most the unit right after it, which is dropped if
        // zero: 93784 seconds (1 d 2 h 3 m 4 s) gives days and hours, while 86700 seconds (1 d 0 h
        // 5 m) gives only days.
        foreach( var item in buffer ) 
        {
            if( item.Time > 0 )
            {
                retText += item.GetTimeText();
            }

            if( addCount > 0 )
            {
                break;
            }

            if( retText != string.Empty )
            {
                addCount++;
            }
        }

        // An interval of 0 or less returns an empty string.
        return retText;
    }

    /// <summary>
    /// 最大収穫量を返す.
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    static public int GetHarvetMaxValue( MasterData.MasterDecopartsData data , int level )
    {
        if( data == null )
        {
            return 0;
        }

        int baseValue = data.HarvestMaxValue;

        // Scales with HappyPointCoeffcient and truncates, e.g. HarvestMaxValue 50 at level 3 gives
        // 50 + 50 × 4 × 0.2 = 90.
        int resultValue = (int)( baseValue + baseValue * Mathf.Pow( ( level - 1 ) , 2f ) * HappyPointCoeffcient );

        return resultValue;
    }
}
