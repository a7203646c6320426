/*
 * Holds profile strings and a picture URL, and shows the name and email on text labels.
 * UI_HideSignInArea swaps the sign-in container for the profile container, and SetImageSprite
 * downloads the picture into a RawImage. Buttons open tel: and mailto: links through
 * Application.OpenURL. PingTestDNS restarts itself to keep a static reachability flag current, and
 * Awake publishes the instance in a static field.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

using Alnelio.Edge;

using com.alnelio.edge;



namespace com.alnelio.edge
{
    public class PluginManager : Manager<PluginManager>
    {
        public Text debugText;

        public GameObject loadingPanelGO;
        public GameObject signInContainerGO;
        public GameObject profileContainerGO;


        public RawImage ProfilePictureImage;
        public Text NameText;
        public Text EmailText;
        /// <summary>
        /// Set by the constructor to three permission names.
        /// </summary>
        IEnumerable<string> m_permissions;

        string m_token = string.Empty;
        string m_id = string.Empty;
        string m_email = string.Empty;
        string m_name = string.Empty;
        string m_profilePictureURL = string.Empty;

        static bool is_fb_activated;

        /// <summary>
        /// Restart counter for PingTestDNS: it starts at 1 and is post-incremented against
        /// max_pings, so restarts happen for counts 1 through 10000, which makes 10001 runs in all.
        /// </summary>
        int count = 1;
        const int max_pings = 10000;

        /// <summary>
        /// Static and shared: 0 before the first check, -1 while a check is pending or has not
        /// finished, 1 once a ping finishes within a second.
        /// </summary>
        static int connected_to_internet;

        #region APPFLOW

        public PluginManager()
        {
            var list = new List<string>();
            list.Add("email");
            list.Add("public_profile");
            list.Add("user_friends");

            m_permissions = list;
        }

        void FB_OnHideUnity(bool isUnityShown)
        {
            debugText.text = "OnHideUnity";
        }

        public string FB_GetEmail()
        {
            return m_email;
        }

        public string FB_GetName()
        {
            return m_name;
        }

        IEnumerator SetImageSprite(RawImage image)
        {
            Texture2D texture = new Texture2D(4, 4, TextureFormat.RGBA32, false);

            // Waits for the download to finish; on success LoadImageIntoTexture replaces the 4x4
            // placeholder with the image at its own size, and on error the RawImage is left as it
            // was.
            var www = new WWW(m_profilePictureURL);
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                www.LoadImageIntoTexture(texture);
                image.texture = texture;
            }

        }

        #endregion
        #region UI

        public void UI_FBLogin()
        {
                
        }
   
        public void UI_PhoneCall()
        {
            Application.OpenURL("tel:+15550100100");
        }

        public void UI_SendEmail()
        {
            Application.OpenURL("mailto:Contoso%20Team<info@contoso.example>");
        }

        public void UI_ShowGallery()
        {
            
        }

        public void UI_ShowDetails()
        {
            NameText.text = m_name;
            EmailText.text = m_email;
        }

        void UI_HideSignInArea()
        {
            signInContainerGO.SetActive(false);
            profileContainerGO.SetActive(true);

            NameText.text = FB_GetName();
            EmailText.text = FB_GetEmail();
        }
        #endregion

        IEnumerator PingTestDNS()
        {
            Ping ping = new Ping("8.8.8.8");
            // Reset on every run, so an earlier 1 does not survive a ping that fails to finish.
            connected_to_internet = -1;
            yield return ping;

            yield return new WaitForSeconds(1);
            if (ping.isDone)
                connected_to_internet = 1;
                
            yield return new WaitForSeconds(1);
            if (count++ <= max_pings)
                StartCoroutine("PingTestDNS");
        }



        #region DELETE

        public static PluginManager Instance = null;
        void Awake()
        {
            // Whichever instance awakens last is the one the static Instance refers to.
            Instance = this;
        }

        void OnEnable()
        {
            
        }

        // Use this for initialization
        void Start()
        {
            is_fb_activated = false;
        }

        #endregion
    } // PluginManager class
} // namespace
