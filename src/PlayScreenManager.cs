/*
 * Sets each play button's state once at start from whether its asset bundle is downloaded. A
 * downloaded bundle gets a clickable button with its bar and info text hidden. Any other bundle
 * gets a locked button with a full bar and its info text shown.
 */
using UnityEngine;
using UnityEngine.UI;
using ImageDownload;

public class PlayScreenManager : MonoBehaviour
{
    public GameObject[] m_buttons;
    public bool m_bCalroria;
    
    // Use this for initialization
    void Start()
    {
        InitCalroria();
    }

    private void InitCalroria ()
    {
        foreach (var item in m_buttons)
        {
            // The lowercased object name must match an AssetBundleName member, or Enum.Parse
            // throws and the remaining buttons are left unset.
            var bundleName = (AssetBundleName)System.Enum.Parse(typeof(AssetBundleName), item.name.ToLower());
            if (AssetBundleManager.IsABDownloaded(bundleName))
            {
                item.GetComponent<Button>().interactable = true;
                item.transform.Find(GameStrConst.Bar.ToString()).gameObject.SetActive(false);
                item.transform.Find(GameStrConst.InfoTxt.ToString()).gameObject.SetActive(false);
            }
            else
            {
                item.GetComponent<Button>().interactable = false;
                item.transform.Find(GameStrConst.Bar.ToString()).gameObject.SetActive(true);
                item.transform.Find(GameStrConst.Bar.ToString()).gameObject.GetComponent<Image>().fillAmount = 1;
                item.transform.Find(GameStrConst.InfoTxt.ToString()).gameObject.SetActive(true);
            }
        }
    }
}
