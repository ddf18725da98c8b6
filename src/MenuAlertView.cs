/*
 * A modal alert view. Show activates the view and passes the title, message and optional button
 * setup to UpdateContent. UpdateContent sets the texts, decides which buttons and which button row
 * are visible, and stores the button delegates. Each press handler runs its stored delegate and
 * then deactivates the view, so the alert closes after either press.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button setup for MenuAlertView. An empty title hides that button, and both titles default to
/// empty, so an unchanged instance hides the whole button row.
/// </summary>
public class MenuAlertViewOptions
{
    public string m_CancelButtonTitle;
    public Action m_CancelButtonDelegate;

    public string m_RunButtonTitle;
    public Action m_RunButtonDelegate;

    public MenuAlertViewOptions()
    {
        this.m_CancelButtonTitle = string.Empty;
        this.m_CancelButtonDelegate = null;
        this.m_RunButtonTitle = string.Empty;
        this.m_RunButtonDelegate = null;
    }
}

public class MenuAlertView : UIViewController
{
    [SerializeField]
    protected Text m_TitleText;

    [SerializeField]
    protected Text m_MessageText;

    [SerializeField]
    protected Button m_CancelButton;

    [SerializeField]
    protected Text m_CancelButtonLabel;

    [SerializeField]
    protected Button m_RunButton;

    [SerializeField]
    protected Text m_RunButtonLabel;



    /// <summary>
    /// Only UpdateContent sets these, and only when options are given. The press handlers invoke
    /// them when they are not null.
    /// </summary>
    protected Action m_CancelButtonDelegate;
    protected Action m_RunButtonDelegate;

    public void Show(string title, string message, MenuAlertViewOptions options = null)
    {
        this.gameObject.SetActive(true);
        this.UpdateContent(title, message, options);
    }

    public void UpdateContent(string title, string message, MenuAlertViewOptions options = null)
    {
        m_TitleText.text = title;
        m_MessageText.text = message;


        if (options != null)
        {
            // The row holding both buttons is the cancel button's parent. It is shown when at
            // least one of the two titles is non-empty.
            m_CancelButton.gameObject.transform.parent.gameObject.SetActive((options.m_CancelButtonTitle != string.Empty || options.m_RunButtonTitle != string.Empty));
            m_CancelButton.gameObject.SetActive(options.m_CancelButtonTitle != string.Empty);
            m_CancelButtonLabel.text = options.m_CancelButtonTitle;
            m_CancelButtonDelegate = options.m_CancelButtonDelegate;

            m_RunButton.gameObject.SetActive(options.m_RunButtonTitle != string.Empty);
            m_RunButtonLabel.text = options.m_RunButtonTitle;
            m_RunButtonDelegate = options.m_RunButtonDelegate;
        }
        else
        {
            // Without options the view falls back to a single OK button. The cancel label and any
            // delegates stored by an earlier call are left as they were, so OK runs whatever run
            // delegate an earlier call stored.
            m_CancelButton.gameObject.transform.parent.gameObject.SetActive(true);
            m_CancelButton.gameObject.SetActive(false);
            m_RunButton.gameObject.SetActive(true);
            m_RunButtonLabel.text = "OK";
        }
    }

    public void OnPressCancelButton()
    {
        if (this.m_CancelButtonDelegate != null)
        {
            // The delegate runs before the view is deactivated, so if it calls Show again, the
            // next line hides the view anyway.
            this.m_CancelButtonDelegate();
        }
        this.gameObject.SetActive(false);
    }

    public void OnPressDecideButton()
    {
        if (this.m_RunButtonDelegate != null)
        {
            this.m_RunButtonDelegate();
        }
        this.gameObject.SetActive(false);
    }
}
