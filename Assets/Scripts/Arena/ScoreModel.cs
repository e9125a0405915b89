/*
 * Data for the game-over screen: the current score, the best score, and whether a new record was
 * set.
 */
using UnityEngine;

namespace AlvoZo
{
    public class ScoreModel
    {
        public int Score { get; set; }
        public int Best { get; set; }
        public bool IsNewRecord { get; set; }
    }
}
