using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

/// <summary>
/// Expandable header in the results list; opening one closes any other open section in the same
/// panel.
/// </summary>
public class DropDownSectionResultScript : MonoBehaviour, IPointerClickHandler
{

    //  info 
    public ProductComponent productComponent;
    private bool expanded = false;
    private GameObject contentPanel;
    private GameObject scrollView;
    private RectTransform scrollViewRT;

    public List<GameObject> dropDownContents = new List<GameObject>();
    public GameObject mapMarker;

    // Use this for initialization
    void Start()
    {
        // Expects the hierarchy: content panel as parent, scroll view three levels up.
        contentPanel = this.transform.parent.gameObject;
        scrollView = this.transform.parent.parent.parent.gameObject;
        scrollViewRT = (RectTransform)scrollView.transform;
        StartCoroutine(WaitForIcon());
    }
    /// <summary>
    /// Turns result rows on for about one frame so their Start runs and sets their icons, then
    /// hides them until the section opens.
    /// </summary>
    IEnumerator WaitForIcon()
    {
        foreach (Transform child in contentPanel.transform)
        {
            if (child.name == "DropDownContentResult(Clone)")
            {
                child.gameObject.SetActive(true);
            }
        }
        yield return new WaitForSeconds(.01f);
        foreach (Transform child in contentPanel.transform)
        {
            if (child.name == "DropDownContentResult(Clone)")
            {
                child.gameObject.SetActive(false);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
    public void ClickOnDropDownSection()
    {
        //  rotate arrow && lock content in mouse wheel selection		
        if (expanded == false) //  OPENING section management
        {
            //  management of the rotating arrows on all sectiosn : close actuall one && open the selected one
            this.transform.GetChild(1).GetChild(0).transform.DOLocalRotate(new Vector3(0f, 0f, 179.9f), 0.5f);

            //  changing colors to section header
            this.transform.GetComponent<Image>().color = new Color32(91, 118, 125, 255);
            this.transform.GetChild(2).GetComponent<Image>().color = new Color32(40, 85, 94, 255);   //  ++
            this.transform.GetChild(3).GetComponent<Image>().color = new Color32(40, 85, 94, 255);   //  ++

            this.transform.GetChild(1).GetChild(0).GetComponent<Image>().color = Color.white;   //  arrow
            //  au passage changer couleur des anciens
            // Opening stretches the scroll view 200 units lower at the bottom; closing puts it
            // back to 0.
            scrollViewRT.offsetMin = new Vector2(scrollViewRT.offsetMin.x, -200);
            foreach (Transform child in contentPanel.transform)
            {
                if (child.gameObject.name.StartsWith("DropDownSection"))
                {
                    DropDownSectionResultScript section = child.GetComponent<DropDownSectionResultScript>();
                    // Resets another open section by hand instead of through its click method, so
                    // the scroll view stays stretched for this section.
                    if (section.expanded)   //  section is already expanded, wee need to reset to baseline
                    {
                        foreach (GameObject ddc in section.dropDownContents)
                        {
                            ddc.SetActive(false);
                        }
                        section.expanded = !section.expanded;
                        //  rotate arrow && lock content in mouse wheel selection		
                        section.transform.GetChild(1).GetChild(0).transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.5f);

                        //  changing colors to section header
                        section.transform.GetComponent<Image>().color = new Color32(40, 85, 94, 255);
                        section.transform.GetChild(2).GetComponent<Image>().color = new Color32(91, 118, 125, 255);   //  ++
                        section.transform.GetChild(3).GetComponent<Image>().color = new Color32(91, 118, 125, 255);   //  ++

                        section.transform.GetChild(1).GetChild(0).GetComponent<Image>().color = new Color32(185, 154, 111, 255);   //  arrow
                    
                    }
                }
            }
        }
        else //  ClOSING section managment
        {      
            //  reset section initial aspect
            this.transform.GetChild(1).GetChild(0).transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.5f);
            scrollViewRT.offsetMin = new Vector2(scrollViewRT.offsetMin.x, 0);

            this.transform.GetComponent<Image>().color = new Color32(40, 85, 94, 255);
            this.transform.GetChild(2).GetComponent<Image>().color = new Color32(91, 118, 125, 255);   //  ++
            this.transform.GetChild(3).GetComponent<Image>().color = new Color32(91, 118, 125, 255);   //  ++

            this.transform.GetChild(1).GetChild(0).GetComponent<Image>().color = new Color32(185, 154, 111, 255);   //  arrow
        }

        // Runs before expanded flips, so rows show on opening and hide on closing.
        foreach (GameObject obj in dropDownContents)
        {
            obj.SetActive(!expanded);
        }
        expanded = !expanded;
    }
    public void OnPointerClick(PointerEventData ped)
    {
        ClickOnDropDownSection();
    }
}
