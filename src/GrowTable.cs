/*
 * Maps each species number to two possible relatives and picks one of them at random.
 */
using UnityEngine;

public class GrowTable
{

    public class Species
    {
        public int appearance;
        public int relative1;
        public int relative2;

       public Species(int ap, int rel1, int rel2)
        {
            appearance = ap;
            relative1 = rel1;
            relative2 = rel2;
        }
       
    }

    /// <summary>
    /// Entries are indexed by species number, since each entry's appearance equals its index. Entry
    /// n lists relatives 2n and 2n+1, except entry 0, which lists 0 twice.
    /// </summary>
    public static Species[] growTableRef = new Species[18] {
        new Species(0,0,0),
        new Species(1,2,3),
        new Species(2,4,5),
        new Species(3,6,7),
        new Species(4,8,9),
        new Species(5,10,11),
        new Species(6,12,13),
        new Species(7,14,15),
        new Species(8,16,17),
        new Species(9,18,19),
        new Species(10,20,21),
        new Species(11,22,23),
        new Species(12,24,25),
        new Species(13,26,27),
        new Species(14,28,29),
        new Species(15,30,31),
        new Species(16,32,33),
        new Species(17,34,35)
    };

    public static int LookupRelative(int ofSpecies)
    {
        // flip runs from 0 to 99, so each relative has an even chance; ofSpecies must be between 0
        // and 17.
        int flip = Random.Range(0, 100);
        if (flip < 50)
        {
            return growTableRef[ofSpecies].relative1;
        }else
        {
            return growTableRef[ofSpecies].relative2;
        }
    }
}
