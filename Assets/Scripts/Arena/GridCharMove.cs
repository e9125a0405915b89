/*
 * Records one cell's part in a move: the GridChar involved, its original position, how much its
 * score changed, and whether that change has been applied. Setting OriPos turns on OriPosChange.
 * Nothing in this class turns that flag off again, so it stays true once any position has been
 * assigned.
 */
using UnityEngine;

namespace AlvoZo
{
    public class GridCharMove
    {
        private Vector3 _OriPos = Vector3.zero;
        public GridChar Grid { get; set; }
        public Vector3 OriPos
        {
            get { return _OriPos; }
            set
            {
                _OriPos = value;
                _OriPosChange = true;
            }
        }

        private bool _OriPosChange = false;
        //_OriPos是否有改变过
        public bool OriPosChange
        {
            get { return _OriPosChange; }
        }

        private int _Score = 0;
        public int Score  //记录变化了多少
        {
            get { return _Score; }
            set { _Score = value; }
        }

        private bool _scoreAdded = false;
        public bool ScoreAdded
        {
            get { return _scoreAdded; }
            set
            {
                _scoreAdded = value;
            }
        }
    }
}
