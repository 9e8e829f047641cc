using UnityEngine;

/// <summary>
/// A kind of pet. PutPet puts one petPrefab next to the player as its child, so it follows the
/// player; it hits a nearby enemy for attack every attackInterval seconds.
/// </summary>
[CreateAssetMenu(fileName = "PetCfg", menuName = "Item/PetCfg")]
public class PetCfg : ScriptableObject
{
    public Pet petPrefab;
    public float attack = 5;
    public float attackInterval = 1;
    /// <summary>
    /// Pets stand at a random spot up to this far from the player.
    /// </summary>
    public float followRadius = 1;

    public void PutPet(PlayerControl player)
    {
        var pet = Instantiate(petPrefab, player.transform);
        pet.transform.localPosition = Random.insideUnitCircle * followRadius;
        pet.Init(this);
    }
}
