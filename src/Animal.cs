using UnityEngine;

namespace AnimalNsp
{
    /// <summary>
    /// The species an animal can be
    /// </summary>
    public enum Species
    {
        cat,
        chicken,
        cow,
        dog,
        sheep
    }

    /// <summary>
    /// The colour of an animal; the names are part of its sprite paths
    /// </summary>
    public enum AnimalColor
    {
        red,
        blue,
        green,
        yellow
    }

    /// <summary>
    /// An animal on the farm, as the GMs described it
    /// </summary>
    public class Animal : MonoBehaviour
    {
        public int animalId;
        public Species species;
        public AnimalColor color;
        public string gender;
        public string hobby;
    }
}
