// Stand-in for the 2D Laser Pack's line laser (TwoDLaserPack.LineBasedLaser): nothing is drawn; it
// holds the sub-list and the arc it was set to.
using UnityEngine;

namespace TwoDLaserPack
{
    public class LineBasedLaser : MonoBehaviour
    {
        internal int activeSubList;
        internal float arcMinY, arcMaxY;

        public void ActiveSubList(int index) { activeSubList = index; }
        public void SetArcY(float minY, float maxY) { arcMinY = minY; arcMaxY = maxY; }
    }
}
