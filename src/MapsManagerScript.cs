/*
 * Looks up countries on a WorldMap2D by name and resets the map by repainting seven continent
 * surfaces grey and destroying the markers tracked in mapMarkersList.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WPMF;

public class MapsManagerScript : MonoBehaviour
{

   public WorldMap2D map;

   public List<GameObject> mapMarkersList = new List<GameObject>();


   void Start ()
   {
      ReinitMap ();
   }

   // Update is called once per frame
   void Update ()
   {

   }

   public WPMF.Country GetCountryFromName (string name)
   {
      // Tries an exact name match first, then any name containing the text. SingleOrDefault throws
      // InvalidOperationException if more than one country passes either test.
      var country = map.countries.SingleOrDefault (x => x.name == name);
      if (country == null)
      {
         country = map.countries.SingleOrDefault (x => x.name.Contains (name));
      }

      return country;
   }


   public void ReinitMap ()
   {
      map.ToggleContinentSurface ("Europe", true, Color.grey);
      map.ToggleContinentSurface ("Asia", true, Color.grey);
      map.ToggleContinentSurface ("Africa", true, Color.grey);
      map.ToggleContinentSurface ("South America", true, Color.grey);
      map.ToggleContinentSurface ("North America", true, Color.grey);
      map.ToggleContinentSurface ("Eurasia", true, Color.grey);
      map.ToggleContinentSurface ("Oceania", true, Color.grey);

      foreach (GameObject m in mapMarkersList)
      {
         Destroy (m);
      }

      // Destroy only queues removal, so the list is cleared to drop the references to the
      // destroyed markers.
      mapMarkersList.Clear ();
   }
}
