/*
 * Implements a click-to-toggle accordion section in a Unity UI list. Clicking shows or hides the
 * GameObjects in dropDownContents, rotates an indicator with a DOTween animation, recolours the
 * header and changes the height of the enclosing scroll view. Before expanding, it collapses any
 * sibling section that is expanded by writing that sibling's flag and colours directly. Start
 * caches the parent content panel and the scroll view, and must run before any click because the
 * toggle reads those cached references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class DropDownSectionScript : MonoBehaviour, IPointerClickHandler
{

   public ProductComponent productComponent;

   public GameObject mapMarker;

   public PMaterial material;

   DropDownContentScript instanceDropDownContentScript;

   /// <summary>
   /// Toggle state for this section; a sibling section also sets it to false when it collapses this
   /// one.
   /// </summary>
   private bool expanded = false;

   private GameObject contentPanel;

   private GameObject scrollView;

   private RectTransform scrollViewRT;

   /// <summary>
   /// Panels shown while the section is expanded and hidden while it is collapsed; this script
   /// never adds to the list.
   /// </summary>
   public List<GameObject> dropDownContents = new List<GameObject>();

   void Start ()
   {
      contentPanel = transform.parent.gameObject;
      // The scroll view must be the great-grandparent of this section, or this reference and the
      // RectTransform cast below point at the wrong object.
      scrollView = transform.parent.parent.parent.gameObject;
      scrollViewRT = (RectTransform) scrollView.transform;

      StartCoroutine (WaitForIcon ());
   }

   /// <summary>
   /// Activates every sibling named DropDownContent(Clone), waits 0.01 s, then deactivates them
   /// all, so those panels start hidden whatever their saved active state.
   /// </summary>
   IEnumerator WaitForIcon ()
   {
      foreach (Transform t in contentPanel.transform)
      {
         if (t.name == "DropDownContent(Clone)")
         {
            t.gameObject.SetActive (true);
         }
      }

      yield return new WaitForSeconds (0.01f);


      foreach (Transform t in contentPanel.transform)
      {
         if (t.name == "DropDownContent(Clone)")
         {
            t.gameObject.SetActive (false);
         }
      }

      
   }

   void Update ()
   {
      
   }

   public void ClickOnDropDownSection ()
   {
      if (expanded == false)
      {
         // The indicator at child 1, child 0 turns to 179.9 degrees over half a second; the
         // collapse branch turns it back to 0.
         transform.GetChild (1).GetChild (0).transform.DOLocalRotate (new Vector3 (0, 0, 179.9f), 0.5f);
         // Sets the scroll view's top offset to 200 while a section is open; the collapse branch
         // resets it to 0.
         scrollViewRT.offsetMax = new Vector2 (scrollViewRT.offsetMax.x, 200);

         transform.GetComponent<Image> ().color = new Color (91 / 255f, 118 / 255f, 125 / 255f, 1);
         transform.GetChild (2).GetComponent<Image> ().color = new Color (40 / 255f, 85 / 255f, 94 / 255f, 1);
         transform.GetChild (3).GetComponent<Image> ().color = new Color (40 / 255f, 85 / 255f, 94 / 255f, 1);
         transform.GetChild (1).GetChild (0).GetComponent<Image> ().color = Color.white;

         // This section is still unexpanded here, so the loop skips it and collapses only other
         // open siblings. Every child whose name starts with DropDownSection must carry this
         // component.
         foreach (Transform t in contentPanel.transform)
         {
            if (t.gameObject.name.StartsWith ("DropDownSection") == true)
            {
               DropDownSectionScript dropDownToClose = t.GetComponent<DropDownSectionScript>();
               if (dropDownToClose.expanded == true)
               {
                  foreach (GameObject contentPanelToClose in dropDownToClose.dropDownContents)
                  {
                     contentPanelToClose.SetActive (false);
                  }

                  // The flag is known to be true, so this sets it false. The scroll view offset is
                  // left alone because this section's expansion has already set it.
                  dropDownToClose.expanded = !dropDownToClose.expanded;
                  dropDownToClose.transform.GetChild (1).GetChild (0).transform.DOLocalRotate (new Vector3 (0, 0, 0), 0.5f);
                  dropDownToClose.transform.GetComponent<Image> ().color = new Color (40 / 255f, 85 / 255f, 94 / 255f, 1);
                  dropDownToClose.transform.GetChild (2).GetComponent<Image> ().color = new Color (91 / 255f, 118 / 255f, 125 / 255f, 1);
                  dropDownToClose.transform.GetChild (3).GetComponent<Image> ().color = new Color (91 / 255f, 118 / 255f, 125 / 255f, 1);
                  dropDownToClose.transform.GetChild (1).GetChild (0).GetComponent<Image> ().color = new Color ((185/255f), (154/255f), (112/255f));
                 
               }

            }
         }
      }
      else
      {
         transform.GetChild (1).GetChild (0).transform.DOLocalRotate (new Vector3 (0, 0, 0), 0.5f);
         scrollViewRT.offsetMax = new Vector2 (scrollViewRT.offsetMax.x, 0);

              transform.GetComponent<Image> ().color = new Color (40 / 255f, 85 / 255f, 94 / 255f, 1);
      transform.GetChild (2).GetComponent<Image> ().color = new Color (91 / 255f, 118 / 255f, 125 / 255f, 1);
      transform.GetChild (3).GetComponent<Image> ().color = new Color (91 / 255f, 118 / 255f, 125 / 255f, 1);
         transform.GetChild (1).GetChild (0).GetComponent<Image> ().color = new Color ((185/255f), (154/255f), (112/255f));
      
      }

      // Runs before expanded flips, so !expanded is the new state: expanding activates the panels
      // and collapsing hides them.
      foreach (GameObject cP in dropDownContents)
      {
         cP.SetActive (!expanded);
      }

      expanded = !expanded;

   }

   public void OnPointerClick (PointerEventData ped)
   {
      ClickOnDropDownSection ();
   }


}
