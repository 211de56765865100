using UnityEngine;

/// <summary>
/// Marks an animal; DamageHandler leaves animals with this mark alone on victory.
/// </summary>
public class Zviratko : MonoBehaviour
{
}
