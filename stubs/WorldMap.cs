// Plain stand-in for the World Political Map 2D plug-in (namespace WPMF): a small table of
// countries (name, continent, centre in map-local coordinates from -0.5 to 0.5, longitude / 360
// and latitude / 180) and the surface colour given to each; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace WPMF
{
    public class Country
    {
        public string name;
        public string continent;
        public Vector2 center;

        public Country(string name, string continent, float x, float y)
        {
            this.name = name;
            this.continent = continent;
            this.center = new Vector2(x, y);
        }
    }

    public class WorldMap2D : MonoBehaviour
    {
        public List<Country> countries = new List<Country> {
            new Country("Italy", "Europe", 0.035f, 0.238f),
            new Country("France", "Europe", 0.006f, 0.257f),
            new Country("Spain", "Europe", -0.010f, 0.224f),
            new Country("China", "Asia", 0.289f, 0.199f),
            new Country("India", "Asia", 0.219f, 0.114f),
            new Country("Botswana", "Africa", 0.069f, -0.124f),
            new Country("Peru", "South America", -0.208f, -0.051f),
            new Country("Brazil", "South America", -0.144f, -0.079f),
            new Country("Australia", "Oceania", 0.372f, -0.141f),
        };

        /// <summary>Surface colour of each country given one; the others show the bare map.</summary>
        public Dictionary<string, Color> surfaceColors = new Dictionary<string, Color>();

        public void ToggleCountrySurface(string countryName, bool visible, Color color)
        {
            if (visible) surfaceColors[countryName] = color;
            else surfaceColors.Remove(countryName);
        }

        public void ToggleContinentSurface(string continentName, bool visible, Color color)
        {
            foreach (Country c in countries)
                if (c.continent == continentName) ToggleCountrySurface(c.name, visible, color);
        }
    }
}
