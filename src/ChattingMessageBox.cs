/*
 * Shows a chat message in a label and hides it again after three seconds: SetMessage restarts the
 * timer and sends TweenShow, Update adds elapsed time and sends TweenHide once, and disabling
 * clears the text.
 */
using UnityEngine;

public class ChattingMessageBox : MonoBehaviour
{
	public UILabel text_ChattingMessage;

    bool isEnable;
    float fDeltaTime;

    void Awake()
	{
		text_ChattingMessage.text = string.Empty;
    }

    void OnDisable()
    {
		text_ChattingMessage.text = string.Empty;
    }

	void Update ()
    {
        if (isEnable)
        {
            fDeltaTime += Time.deltaTime;
            if (fDeltaTime >= 3.0f)
            {
                fDeltaTime = 0.0f;
                isEnable = false;
                gameObject.SendMessage("TweenHide");
            }
        }        
    }

    public void SetMessage(string message)
    {
        isEnable = true;
        fDeltaTime = 0.0f;
		text_ChattingMessage.text = message;
        gameObject.SendMessage("TweenShow");
    }
}
