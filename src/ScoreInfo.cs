/*
 * Fills one row of the end-of-match score table. ShowResultInfo looks up the row's child widgets,
 * places a small copy of the creature's shop prefab in the head frame, writes the name, weight and
 * kill texts, and shows the MVP marker when asked.
 */
using UnityEngine;

public class ScoreInfo : MonoBehaviour
{
    Transform headFrame;
    UIWidget headFrameWidget;
    UILabel nameLabel;
    UILabel weightLabel;
    UILabel killsLabel;
    GameObject mvp;

    void GetComponent()
    {
        headFrame=transform.Find("headFrame");
        headFrameWidget=headFrame.GetComponent<UIWidget>();
        nameLabel=transform.Find("nameLabel").GetComponent<UILabel>();
        weightLabel=transform.Find("weightLabel").GetComponent<UILabel>();
        killsLabel=transform.Find("killsLabel").GetComponent<UILabel>();
        mvp=transform.Find("mvp").gameObject;

    }

    public void ShowResultInfo(string codeName,string name,string weight,string kills,bool mvp)
    {
        GetComponent();
        // Rotated and scaled down to 0.35 so the shop prefab fits the head frame.
        GameObject role=Instantiate(Resources.Load("Prefab/shop/"+codeName, typeof(GameObject)) as GameObject,headFrame);
        role.transform.localEulerAngles=new Vector3(0,0,-90);
        role.transform.localScale=new Vector3(0.35f,0.35f,1);
        // The creature and its first child are drawn one and two depth steps above the frame so
        // they render on top of it.
        role.GetComponent<UIWidget>().depth=headFrameWidget.depth+1;
        role.transform.GetChild(0).GetComponent<UIWidget>().depth=headFrameWidget.depth+2;

        nameLabel.text=name;
        weightLabel.text=weight;
        killsLabel.text=kills;
        if(mvp)
        {
            this.mvp.SetActive(true);
        }
    }
}
