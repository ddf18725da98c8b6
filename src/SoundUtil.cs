using UnityEngine;
using SoundControl;

/// <summary>
/// サウンド再生に関するユーティリティクラス
/// </summary>
public class SoundUtil{

    // SE の 種別
    public enum SystemSE
    {
        Tap = 0,        // 00 : タップ
        DecideL,        // 01 : 決定（大）
        DecideS,        // 02 : 決定（小）
        Cancel,         // 03 : キャンセル
        Error,          // 04 : エラー
        WinOpen,        // 05 : ウィンドウオープン
        WinClose,       // 06 : ウィンドウクローズ
        Switch,         // 07 : 切り替え
        Cursor,         // 08 : カーソル
        SceneChange,    // 09 : シーン切り替え
        /// <summary>
        /// NumMax and Non are markers only; passing NumMax reads past the end of the name array and
        /// throws.
        /// </summary>
        NumMax,         // Max

        Non = -1        // なし
    }

    // システム系のSE名
    private static readonly string[] SystemSECurName =
    {
        "SE_sys_tap",               // タップ
        "SE_sys_decide_L",          // 決定（大）
        "SE_sys_decide_S",          // 決定（小）
        "SE_sys_cancel",            // キャンセル
        "SE_sys_error",             // エラー
        "SE_sys_win_open",          // ウィンドウオープン
        "SE_sys_win_close",         // ウィンドウクローズ
        "SE_sys_switch",            // 切り替え
        "SE_sys_cursor",            // カーソル
        null,                       // シーン切り替え
    };

    /// <summary>
    /// システムSE再生（SE_sys_接頭辞）
    /// </summary>
    public static void PlaySystemSE(SystemSE se)
    {
        if (se == SystemSE.Non)
        {
            return;
        }

        PlaySE(SystemSECurName[(int)se]);
    }

    /// <summary>
    /// 汎用的な決定音（小）
    /// </summary>
    public static void PlaySEOnDecide()
    {
        PlaySystemSE(SystemSE.DecideS);
    }

    /// <summary>
    /// 汎用的なキャンセル音
    /// </summary>
    public static void PlaySEOnCancel()
    {
        PlaySystemSE(SystemSE.Cancel);
    }

    /// <summary>
    /// 汎用的なエラー音
    /// </summary>
    public static void PlaySeError()
    {
        PlaySystemSE(SystemSE.Error);
    }

    /// <summary>
    /// ウィンドウが開く時のSE
    /// </summary>
    public static void PlaySeWindowOpen()
    {
        PlaySystemSE(SystemSE.WinOpen);
    }

    /// <summary>
    /// ウィンドウが閉じる時のSE
    /// </summary>
    public static void PlaySeWindowClose()
    {
        PlaySystemSE(SystemSE.WinClose);
    }

    /// <summary>
    /// タップ時の音
    /// </summary>
    public static void PlaySeTap()
    {
        PlaySystemSE(SystemSE.Tap);
    }

    /// <summary>
    /// 切り替え時の音
    /// </summary>
    public static void PlaySeSwitch()
    {
        PlaySystemSE(SystemSE.Switch);
    }

    /// <summary>
    /// カーソル時の音
    /// </summary>
    public static void PlaySeCursor()
    {
        PlaySystemSE(SystemSE.Cursor);
    }

    /// <summary>
    /// コイン獲得時のSE
    /// </summary>
	public static void PlaySeGetCoin()
	{
        PlaySE("SE_get_coin");
	}
    /// <summary>
    /// ダイヤ獲得時のSE
    /// </summary>
    public static void PlaySeGetDiamong()
    {
        PlaySE("SE_get_diamond");
    }

    /// <summary>
    /// コインとダイヤ以外報酬獲得時のSE
    /// </summary>
    public static void PlaySeGetOther()
    {
        PlaySE("SE_get_other");
    }
    /// <summary>
    /// SE再生
    /// </summary>
    /// <param name="cuename"></param>
    public static void PlaySE(string cuename)
    {
        // A missing SoundManager or a null cue is skipped quietly, with no error.
        if (SoundManager.Instance != null && cuename != null)
        {
            SoundManager.Instance.SePlay(cuename);
        }
    }
}
