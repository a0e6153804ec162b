using UnityEngine;

/// <summary>
/// The bike's fuel use; the default rate is the default skin's.
/// </summary>
public class fueling : MonoBehaviour
{
    public float fuel_consuption = 0.012f;
}
