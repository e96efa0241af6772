/*
 * Shows one creature card in the shop. ShowInfo first looks up the card's child widgets and wires
 * the get button. It then instantiates the creature's shop prefab as a clickable, scroll-draggable
 * preview and sets the button text from the PlayerPrefs flag stored under the creature's codeName.
 * A click hands the codeName, the price and this card to GetRoleHintFace, which can later call
 * CloseGetBtn or ChangeGetBtnState.
 */
using UnityEngine;

public class RoleShow : MonoBehaviour
{
    UILabel priceLabel;
    UILabel nameLabel;
    UILabel getStateLabel;
    UIButton getBtn;
    Transform starSprite;
    string codeName;
    GetRoleHintFace getRoleHintFace;

    /// <summary>
    /// Child lookups happen here, and ShowInfo calls this first, so OnGetClick and
    /// ChangeGetBtnState depend on ShowInfo having run.
    /// </summary>
    void GetComponent()
    {
        getRoleHintFace=transform.parent.parent.parent.Find("GetRoleHintFace").GetComponent<GetRoleHintFace>();
        getBtn=transform.Find("getBtn").GetComponent<UIButton>();
        getBtn.onClick.Add(new EventDelegate(this,"OnGetClick"));
        getStateLabel=getBtn.transform.Find("Label").GetComponent<UILabel>();
        nameLabel=transform.Find("nameLabel").GetComponent<UILabel>();
        priceLabel=transform.Find("priceLabel").GetComponent<UILabel>();
        starSprite=transform.Find("starSprite");
    }

    void OnGetClick()
    {
        Menu.BtnSoundManager(getBtn);
        // The price is parsed back from the label text that ShowInfo wrote.
        getRoleHintFace.ShowInfo(codeName,int.Parse(priceLabel.text),this);
    }

    public void CloseGetBtn()
    {
        getBtn.gameObject.SetActive(false);
    }
    
    public void ShowInfo(string name,string codeName, int price)
    {
        GetComponent();
        this.codeName=codeName;
        GameObject role=(GameObject)Instantiate(Resources.Load("Prefab/shop/"+codeName, typeof(GameObject)),starSprite);
        role.transform.localEulerAngles=new Vector3(0,0,-90);
        nameLabel.text=name;
        priceLabel.text=price.ToString();
        // A stored value of 0 means the creature is not owned; any other value switches the button
        // to its owned look.
        if(PlayerPrefs.GetInt(codeName)==0)
        {
            getStateLabel.text="购买";
        }
        else
        {
            ChangeGetBtnState();
        }
        // The collider is sized to the preview widget so it can be pressed, and it shares the
        // parent's scroll view so dragging on it still scrolls the list.
        role.AddComponent<BoxCollider>().size=role.GetComponent<UIWidget>().localSize;
        role.AddComponent<UIButtonScale>();
        role.AddComponent<UIDragScrollView>().scrollView=transform.parent.GetComponent<UIDragScrollView>().scrollView;
    }

    /// <summary>
    /// Removing the UIButton and UIButtonScale components leaves an inert button showing the owned
    /// text and sprite.
    /// </summary>
    public void ChangeGetBtnState()
    {
        getStateLabel.text="已拥有";
        getBtn.GetComponent<UISprite>().spriteName="商店已拥有";
        Destroy(getBtn.GetComponent<UIButton>());
        Destroy(getBtn.GetComponent<UIButtonScale>());
    }
        
}
