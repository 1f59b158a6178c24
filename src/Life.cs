using UnityEngine;

public class Life : MonoBehaviour {

    /// <summary>
    /// Damage goes to the first component found, checked in the order Dimond, Chest, Bomb, Squid.
    /// Any other object ignores it.
    /// </summary>
    public void LostLife(int dmg) {

        // Passes the damage on to the square type on this object.

        if(GetComponent<Dimond>() != null) {
            GetComponent<Dimond>().RemoveLife(dmg);
        } else if (GetComponent<Chest>() != null) {
            GetComponent<Chest>().RemoveLife(dmg);
        } else if (GetComponent<Bomb>() != null) {
            GetComponent<Bomb>().RemoveLife(dmg);
        } else if (GetComponent<Squid>() != null) {
            GetComponent<Squid>().RemoveLife(dmg);
        }
    }


}
