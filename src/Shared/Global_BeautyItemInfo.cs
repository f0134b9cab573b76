/*
 * One beauty item's index, model file name and custom flag; isCustome starts false.
 */
using UnityEngine;

namespace Shared
{
    public class Global_BeautyItemInfo
    {
        public int item_index;
        public string model_file_name;
        public bool isCustome;

        public Global_BeautyItemInfo()
        {
            this.item_index = 0;
            this.model_file_name = string.Empty;
        }
    }
}
