/*
 * Purchase popup for one shop role. ShowInfo runs the widget lookups, shows the panel with its
 * scale-in tween, instantiates the role prefab under the star sprite and stores the code name,
 * price and calling RoleShow. Confirm buys the role if saved gold covers the price, updates the
 * shop gold, menu portrait and RoleShow button, then closes; otherwise it only flashes a warning.
 * Closing reverses the tween and removes the preview and panel after the tween's duration.
 */
using UnityEngine;

public class GetRoleHintFace : MonoBehaviour {

    private Transform container;
    private Transform starSprite;
    private UIButton closeBtn;
    private UIButton confirmBtn;

    private UILabel priceLabel;
    private string codeName;
    private TweenScale tweenScale;
    private GameObject role;
    private TweenAlpha goldNotEnoughAlpha;

    private RoleShow roleShow;


    private void GetComponent()
    {
        container=transform.Find("container");
        starSprite=container.Find("starSprite");
        tweenScale=container.GetComponent<TweenScale>();
        priceLabel=container.Find("priceLabel").GetComponent<UILabel>();

        closeBtn=container.Find("closeBtn").GetComponent<UIButton>();
        confirmBtn=container.Find("confirmBtn").GetComponent<UIButton>();
        // The lookups run at every opening; the handlers are added only at the first.
        if(confirmBtn.onClick.Count==0)
        {
            closeBtn.onClick.Add(new EventDelegate(this,"OnCloseClick"));
            confirmBtn.onClick.Add(new EventDelegate(this,"OnConfirmClick"));
        }

        goldNotEnoughAlpha=transform.Find("goldNotEnough").GetComponent<TweenAlpha>();
        // Kept disabled and fully transparent so the warning stays hidden until a failed purchase
        // restarts it.
        goldNotEnoughAlpha.enabled=false;
        goldNotEnoughAlpha.GetComponent<UISprite>().color=new Color(1,1,1,0);


        gameObject.SetActive(true);
        tweenScale.PlayForward();
    }

    private void OnCloseClick()
    {
        Menu.BtnSoundManager(closeBtn);
        tweenScale.PlayReverse();

        Destroy(role,tweenScale.duration);
        StartCoroutine(Menu.HidePanel(gameObject,tweenScale.duration));
    }

    private void OnConfirmClick()
    {
        // The price is read back from the label that ShowInfo filled in.
        int price=int.Parse(priceLabel.text);
        int goldCurr=PlayerPrefs.GetInt("gold");
        if (price>goldCurr)
        {
            Menu.BtnSoundManager(confirmBtn);

            goldNotEnoughAlpha.ResetToBeginning();
            goldNotEnoughAlpha.PlayForward();
            return;
        }

        goldCurr-=price;
        PlayerPrefs.SetInt("gold",goldCurr);
        // Marks the role as owned and makes it the role in use, which Menu.InsHeadFrame reads
        // next.
        PlayerPrefs.SetInt(codeName,1);
        PlayerPrefs.SetString("useRole",codeName);

        // This popup's parent must hold the shop panel, and that parent's parent must hold
        // menuFace.
        transform.parent.GetComponent<ShopFace>().UpdateGoldShow(goldCurr);
        transform.parent.parent.Find("menuFace").GetComponent<Menu>().InsHeadFrame();
        roleShow.ChangeGetBtnState();

        OnCloseClick();
    }


    public void ShowInfo(string codeName,int price,RoleShow roleShow)
    {
        GetComponent();

        this.codeName=codeName;
        role=Instantiate(Resources.Load("Prefab/shop/"+codeName,typeof(GameObject)),starSprite)as GameObject;
        role.transform.localEulerAngles=new Vector3(0,0,-90);
        
        this.priceLabel.text=price.ToString();
        this.roleShow=roleShow;
    }
}
