/*
 * Drives a progress panel: a progress label, a message label and a UIGauge exposed through
 * GetUIGauge, with Show and Hide toggling the whole object.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuProgress : UIViewController {

	[SerializeField]
	protected Text m_ProgressText;

	[SerializeField]
	protected Text m_MessageText;

	[SerializeField]
	protected UIGauge m_UIGauge;

	public UIGauge GetUIGauge() {
		return m_UIGauge;
	}

	public void SetProgressText(string progress) {
		this.m_ProgressText.text = progress;
	}

	/// <summary>
	/// Writes numerator over denominator, e.g. 3 and 10 show 3/10.
	/// </summary>
	public void SetProgress(int numer, int denom){
		this.m_ProgressText.text = numer.ToString() + "/" + denom.ToString();
	}

	public void Show(string message)
    {
        gameObject.SetActive(true);
        m_MessageText.text = message;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
