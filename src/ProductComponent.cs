using System;
using System.Collections.Generic;

/// <summary>
/// A part of a product and the materials it can be made of.
/// </summary>
public class ProductComponent {

    public String name;

    public List<PMaterial> materials = new List<PMaterial>();

    public PMaterial selectedMaterial;
    public PMaterial tempMaterial;

    public ProductComponent(String name) {
        this.name = name;
    }

    /// <summary>
    /// Copies the materials and the picks instead of sharing their references.
    /// </summary>
    public ProductComponent(ProductComponent pc) {
        this.name = pc.name;
        foreach (PMaterial m in pc.materials) {
            this.materials.Add(new PMaterial(m));
        }
        if (pc.selectedMaterial != null) {
            this.selectedMaterial = new PMaterial(pc.selectedMaterial);
        }
        if (pc.tempMaterial != null) {
            this.tempMaterial = new PMaterial(pc.tempMaterial);
        }
    }
}
