/*
 * One skin color item: red, green and blue components, a factor and a custom flag.
 */
using UnityEngine;

namespace Shared
{
    public class SkinColor
    {
		public int item_index;

		public float ColorR;

		public float ColorG;

		public float ColorB;
        
        public float Factor;

        public bool isCustome;
    }

}
