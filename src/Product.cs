using System;
using System.Collections.Generic;

/// <summary>
/// A product with its components, its manufacturing regions and its tier 0 impacts.
/// </summary>
public class Product {

    public String name;

    public List<ProductComponent> components = new List<ProductComponent>();
    public List<Country> manufacturingRegions = new List<Country>();
    public EnvironmentalImpacts tier0Impact = new EnvironmentalImpacts();

    public Country selectedManufacturingRegion;
    public Country tempManufacturingRegion;

    public Product(String name) {
        this.name = name;
    }

    /// <summary>
    /// Copies every component, material and country, so a change to the copy leaves p as it is;
    /// the picks are kept on the copy's own objects.
    /// </summary>
    public Product(Product p) {
        this.name = p.name;
        foreach (ProductComponent pc in p.components) {
            this.components.Add(new ProductComponent(pc));
        }
        foreach (Country c in p.manufacturingRegions) {
            this.manufacturingRegions.Add(new Country(c));
        }
        this.tier0Impact = new EnvironmentalImpacts(p.tier0Impact);
        if (p.selectedManufacturingRegion != null) {
            this.selectedManufacturingRegion = new Country(p.selectedManufacturingRegion);
        }
        if (p.tempManufacturingRegion != null) {
            this.tempManufacturingRegion = new Country(p.tempManufacturingRegion);
        }
    }

    /// <summary>
    /// Clears every pick, selected and temporary, of the product, its components and their materials.
    /// </summary>
    public void reInit() {
        this.selectedManufacturingRegion = null;
        this.tempManufacturingRegion = null;
        foreach (ProductComponent pc in this.components) {
            pc.selectedMaterial = null;
            pc.tempMaterial = null;
            foreach (PMaterial m in pc.materials) {
                m.selectedCountry = null;
                m.tempCountry = null;
            }
        }
    }
}
