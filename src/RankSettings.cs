using UnityEngine;

public class RankSettings : MonoBehaviour {

    // Class is responsible for:
    // The stone odds for a row. Each value is a divisor (odds 1/value), in the order BlueDimond,
    // RedDimond, GreenDimond, YellowDimond, Dimond, PinkDimond, and none may be zero.

    #region ROW BANDS
    // The first band uses the odds set on GameManager. From each row below, the band beside it
    // takes over and the tougher stones come more often.
    public int[] BandFromRow = new int[] { 25, 50 };
    int[][] bandOdds = new int[][] {
        new int[] { 4, 4, 8, 20, 100, 200 },
        new int[] { 5, 4, 6, 12, 50, 100 }
    };
    #endregion

    public int[] GetRankData(int rowCount) {

        for (int i = BandFromRow.Length - 1; i >= 0; i--) {
            if (rowCount >= BandFromRow[i]) {
                return bandOdds[i];
            }
        }

        GameManager gameManager = GetComponent<GameManager>();
        return new int[] { gameManager.BlueDimondOdds, gameManager.RedDimondOdds, gameManager.GreenDimondOdds, gameManager.YellowDimondOdds, gameManager.DimondOdds, gameManager.PinkDimondOdds };
    }
}
