/*
 * Shows the local player's profile: the social platform avatar and nickname, plus stats stored in
 * PlayerPrefs. On the first open, ShowProfile runs Init, which starts waiting for the avatar. On
 * later opens it waits again only if no image has been obtained yet. It then swaps the menu's back
 * action for HideProfile and refreshes the text fields through a coroutine. HideProfile restores
 * the saved back action and deactivates the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;

public class PlayerProfile : MonoBehaviour
{
    [SerializeField]
    SpriteRenderer _Avatar;
    [SerializeField]
    TextMesh _Nickname;
    [SerializeField]
    TextMesh _OneWayScore, _TwoWayScore, _TimeScore;
    [SerializeField]
    TextMesh _TotalDistance, _HighestSpeed, _HighestNearMiss, _FavouriteCar, _TotalCrashes;

    Texture2D _UserImage;
    bool _Initialized;
    /// <summary>
    /// Menu back action saved by ShowProfile and restored by HideProfile.
    /// </summary>
    System.Action backAction;

    public void ShowProfile()
    {
        if(!_Initialized)
        {
            Init();
        }
        else
        {
            GetPlayerData();
        }

        backAction = MenuController.instance.backAction;
        MenuController.instance.backAction = HideProfile;

        UpdateProfile();
    }

    /// <summary>
    /// Init runs only once; later opens refresh the text fields and read an avatar not yet read.
    /// </summary>
    void Init()
    {
        _UserImage = Social.localUser.image;
        StartCoroutine("WaitForData");
        _Initialized = true;
    }

    void UpdateProfile()
    {
        StartCoroutine("UpdatingProfile");
    }

    public void GetPlayerData()
    {
        if(_UserImage == null)
        {
            StartCoroutine("WaitForData");
        }
    }

    IEnumerator WaitForData()
    {
        // Polls once per frame, with no time limit, until the user is authenticated and has an
        // image.
        while(!Social.localUser.authenticated || Social.localUser.image == null)
        {
            yield return null;
        }
        _UserImage = Social.localUser.image;
        yield return new WaitForEndOfFrame();
        // The sprite covers the whole texture, is pivoted at its centre and uses 1 pixel per unit.
        // For example, a 128x128 image spans 128 world units before any scaling.
        _Avatar.sprite = Sprite.Create(_UserImage, new Rect(0, 0, _UserImage.width, _UserImage.height), new Vector2(0.5f, 0.5f), 1f);
    }

    void HideProfile()
    {
        MenuController.instance.backAction = backAction;
        this.gameObject.SetActive(false);
    }

    IEnumerator UpdatingProfile()
    {
        // The texts are written at the end of the frame, and each stat reads 0 when its key has
        // never been stored.
        yield return new WaitForEndOfFrame();
        _Nickname.text = Social.Active.localUser.userName;
        _OneWayScore.text = PlayerPrefs.GetInt("scoreOneWay", 0).ToString();
        _TwoWayScore.text = PlayerPrefs.GetInt("scoreTwoWay", 0).ToString();
        _TimeScore.text = PlayerPrefs.GetInt("scoreTime", 0).ToString();
        _FavouriteCar.text = Global.FavouriteCarName;
        // The format gives one decimal followed by a literal unit, so 12.34 displays as "12.3 km".
        _TotalDistance.text = PlayerPrefs.GetFloat("distanceTravelled", 0).ToString("0.0 km");
        _TotalCrashes.text = PlayerPrefs.GetInt("crashesTotal", 0).ToString();
        _HighestSpeed.text = PlayerPrefs.GetFloat("maxSpeed", 0).ToString("0.0 km/h");
        _HighestNearMiss.text = PlayerPrefs.GetInt("nearMisses", 0).ToString();
    }
}
