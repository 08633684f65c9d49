/*
 * ScriptableObject asset listing pet prefabs, indexed by Pet.appearance in PetVis.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PetRef", menuName = "Ref/Pet Ref", order = 2)]
public class PetRefClass : ScriptableObject
{
    public List<GameObject> pets = new List<GameObject>(16);
}
