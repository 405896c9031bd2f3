/*
 * Holds a country's name with its tier13 and tier4 impact sets, which the charts read through each
 * component's selected material.
 */
using System;

public class Country {

    public String name;

    public EnvironmentalImpacts tier13Impact = new EnvironmentalImpacts();
    public EnvironmentalImpacts tier4Impact = new EnvironmentalImpacts();

    public Country(String name) {
        this.name = name;
    }

    /// <summary>
    /// Builds new impact objects from the source's, so the copy doesn't share those instances with
    /// the original.
    /// </summary>
    public Country(Country c) {
        this.name = c.name;
        this.tier13Impact = new EnvironmentalImpacts(c.tier13Impact);
        this.tier4Impact = new EnvironmentalImpacts(c.tier4Impact);
    }
}
