/*
 * Serializable name-and-odds pair that sorts by odds in ascending order. A null compares as
 * smaller, so it sorts first.
 */
using UnityEngine;

[System.Serializable]
public class Squares : System.IComparable<Squares> {

    public string name;

    public double odds;

    public Squares(string newName, double newOdds) {
        name = newName;
        odds = newOdds;

    }

    public int CompareTo(Squares other) {

        if (other == null) {
            return 1;
        }

        return odds.CompareTo(other.odds);
    }

}
