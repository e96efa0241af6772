/*
 * Shop panel that lists the roles for sale. On wake it parses the ShopData text asset and hands
 * each entry, in order, to the RoleShow on the matching child of roles. Each time it is enabled it
 * refreshes the gold label and slides in. Back slides it out, reactivates the menu at once and
 * hides this panel after the tween.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopFace : MonoBehaviour {

    private struct ShopData
    {
        public string name;
        public string codeName;
        public int price;
    }

    private List<ShopData> shopDataList = new List<ShopData>();

    private GameObject menu;
    private UIScrollView scrollView;
    private Transform roles;
    
    private TweenPosition tweenPos;
    private UIButton backBtn;

    private UILabel goldLabel;

  

    private void Awake()
    {
        menu = transform.parent.Find("menuFace").gameObject;
        scrollView = transform.Find("Scroll View").GetComponent<UIScrollView>();
        roles = scrollView.transform.Find("roles");

        tweenPos = GetComponent<TweenPosition>();
        backBtn = transform.Find("backBtn").GetComponent<UIButton>();
        
        backBtn.onClick.Add(new EventDelegate(this,"OnBackClick"));

        goldLabel = transform.Find("goldSprite/goldLabel").GetComponent<UILabel>();

        ReadData();
    }

    private void OnEnable()
    {
        UpdateGoldShow(PlayerPrefs.GetInt("gold"));
        tweenPos.PlayForward();
    }

    //读取数据
    private void ReadData()
    {
        // Rows are split on newlines and fields on commas. Row 0 is skipped as a header, columns 1
        // to 3 hold the name, code name and price, and column 0 is not read.
        string[] strLine = Resources.Load("ShopData", typeof(TextAsset)).ToString().Split('\n');
        for (int i = 1; i < strLine.Length; i++)
        {
            string[] tempShop = strLine[i].Split(',');

            ShopData tempData;
            tempData = new ShopData();
            tempData.name=tempShop[1];
            tempData.codeName=tempShop[2];
            tempData.price = int.Parse(tempShop[3]);

            shopDataList.Add(tempData);
        }

        ShowRoleInfo();

    }

    //展示角色信息
    private void ShowRoleInfo()
    {

        
        // Child i of roles receives row i+1 of the file, so the order of the children decides
        // which role each slot shows.
        for (int i=0;i<roles.childCount;i++)
        {
            roles.GetChild(i).GetComponent<RoleShow>().ShowInfo(shopDataList[i].name, shopDataList[i].codeName,
                shopDataList[i].price);
        }
    }

    //改变金钱显示
    public void UpdateGoldShow(int gold)
    {
        goldLabel.text=gold.ToString();


    }

    //弹回按钮
    private void OnBackClick()
    {
        Menu.BtnSoundManager(backBtn);
        tweenPos.PlayReverse();
        menu.SetActive(true);
        StartCoroutine(Menu.HidePanel(gameObject,tweenPos.duration));
    }
}
