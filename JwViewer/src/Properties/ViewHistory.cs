/*
 * Holds the recorded view states as a list that starts empty.
 */
using System.Collections.Generic;
using System.Windows;

namespace JwViewer.Properties
{
    // 表示履歴
    public class ViewHistory()
    {
        public List<ViewState> History { get; set; } = [];
    }
}
