/*
 * Defines a location that houses five occupants and employs four artisans, shown with the clay
 * house model and material.
 */
using UnityEngine;
using Scavenger;

namespace Scavenger.ModelData
{
    public class Workshop : Location
    {
        public Workshop()
        {
            housingCapacity = 5;
            jobCapacity = 4;
            forJob = Jobs.Artisan;
            prefabModel = "Prefabs/Models/House5Model";
            prefabModelMaterial = "Materials/Models/HousesClay";
            name = "Workshop";
        }
    }
}
