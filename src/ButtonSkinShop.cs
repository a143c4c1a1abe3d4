/*
 * Drives one entry in the skin shop. SetSkinInfo stores a SkinInfo and redraws the entry. Click
 * selects the skin if it is owned; otherwise it buys the skin with diamonds and then selects it.
 * RefreshView reads info, so it must not run before SetSkinInfo.
 */
using UnityEngine;
using UnityEngine.UI;
public class ButtonSkinShop : MonoBehaviour {

    SkinInfo info;

    public GameObject panelOpen;
    public GameObject panelClosed;
    public GameObject imageSelected;
    public Text textPrice;
    public RagdollForMenu ragdoll;

    // Use this for initialization
    void Start () {
	
	}
	
	public void Click()
    {
        if (info.isOpen)
        {
            SkinsManager.instance.SetSelectedSkin(info.name);
            RefreshView();
        }
        else
        {
            // проверить хватает ли денег на скин
            if (MoneyManager.instance.countDiamonds >= info.price)
            {
                // Order: mark the skin owned, subtract the price by passing a negative amount to
                // IncDiamonds, then select it; with too few diamonds nothing happens.
                SkinsManager.instance.BuySkin(info.name);
                MoneyManager.instance.IncDiamonds(-info.price);
                SkinsManager.instance.SetSelectedSkin(info.name);
                RefreshView();
            }
            else
            {

            }
        }
    }

    public void SetSkinInfo(SkinInfo value)
    {
        info = value;
        RefreshView();
    }

    public void RefreshView()
    {
        panelOpen.SetActive(info.isOpen);
        panelClosed.SetActive(!info.isOpen);
        // The selection mark is found by comparing skin names.
        imageSelected.SetActive(SkinsManager.instance.selectedSkin == info.name);

        if (info.isOpen)
        {
            ragdoll.InitWithSkin(info.name);
        }
        else
        {
            // After the price text changes, it is re-centred if a CenteredUIElement is attached.
            textPrice.text = string.Empty + info.price;
            CenteredUIElement element = textPrice.GetComponent<CenteredUIElement>();
            if(element)
                element.Refresh();
        }
            
    }
}
