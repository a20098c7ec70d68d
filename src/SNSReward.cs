/*
 * Social-follow reward button: its first press for the chosen network sets a PlayerPrefs flag to
 * 1, hides the button, opens the page and grants 5 coins, and Start hides buttons whose flag is
 * already 1. Nil does nothing.
 */
using UnityEngine;

public class SNSReward : MonoBehaviour {
    // Enum
    public enum ButtonName
    {
        Nil,
        Facebook,
        Twitter
    }
    // Public
    public ButtonName buttonName = ButtonName.Nil;


    public void OnClick()
    {
        // A disabled component ignores clicks even if the button still calls OnClick.
        if (!this.enabled)
        {
            return;
        }
        switch (buttonName)
        {
            case ButtonName.Facebook:
                if (PlayerPrefs.GetInt("FollowFacebook", 0).Equals(0))
                {
                    // The flag is written first, so after this press the reward path is skipped
                    // both here and by Start on later loads; the method keeps running after the
                    // object is deactivated.
                    PlayerPrefs.SetInt("FollowFacebook", 1);
                    gameObject.SetActive(false);
                    Application.OpenURL("https://www.facebook.com/examplestudio/");
                    UserdataController.AddCoin(5);
                }
                break;
            case ButtonName.Twitter:
                if (PlayerPrefs.GetInt("FollowTwitter", 0).Equals(0))
                {
                    PlayerPrefs.SetInt("FollowTwitter", 1);
                    gameObject.SetActive(false);
                    Application.OpenURL("https://twitter.com/examplestudio");
                    UserdataController.AddCoin(5);
                }
                break;
            default:
                break;
        }
    }

    void Start()
    {
        switch (buttonName)
        {
            case ButtonName.Facebook:
                if (PlayerPrefs.GetInt("FollowFacebook", 0).Equals(1))
                {
                    gameObject.SetActive(false);
                }
                break;
            case ButtonName.Twitter:
                if (PlayerPrefs.GetInt("FollowTwitter", 0).Equals(1))
                {
                    gameObject.SetActive(false);
                }
                break;
            default:
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
