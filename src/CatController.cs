using UnityEngine;

public class CatController : MonoBehaviour
{
    Cat ownerCat;

    // Looked up on first use, so a subclass's own Awake cannot leave it unset.
    public Cat OwnerCat
    {
        get
        {
            if (ownerCat == null) ownerCat = GetComponent<Cat>();
            return ownerCat;
        }
    }
}
