using System;
using System.Collections.Generic;

/// <summary>
/// A material of a component and the countries it can come from.
/// </summary>
public class PMaterial {

    public String name;

    public List<Country> productionCountries = new List<Country>();

    public Country selectedCountry;
    public Country tempCountry;

    public PMaterial(String name) {
        this.name = name;
    }

    /// <summary>
    /// Copies the countries and the picks instead of sharing their references.
    /// </summary>
    public PMaterial(PMaterial m) {
        this.name = m.name;
        foreach (Country c in m.productionCountries) {
            this.productionCountries.Add(new Country(c));
        }
        if (m.selectedCountry != null) {
            this.selectedCountry = new Country(m.selectedCountry);
        }
        if (m.tempCountry != null) {
            this.tempCountry = new Country(m.tempCountry);
        }
    }
}
