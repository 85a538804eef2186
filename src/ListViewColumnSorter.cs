/*
 * Orders ListView rows by the text of one column, compared case-insensitively under the current
 * culture by CaseInsensitiveComparer. The result is kept or negated according to Order. With the
 * default SortOrder.None every pair compares equal, so Order must be set before a sort changes
 * anything.
 */
using System.Collections;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
  /// <summary>
  /// This class is an implementation of the 'IComparer' interface.
  /// </summary>
  public class ListViewColumnSorter : IComparer 
  {
    private int ColumnToSort;
    private SortOrder OrderOfSort;
    private CaseInsensitiveComparer ObjectCompare;

    public ListViewColumnSorter()
    {
      ColumnToSort = 0;
      OrderOfSort = SortOrder.None;
      ObjectCompare = new CaseInsensitiveComparer();
    }
      
    /// <summary>
    /// Because every column is compared as text, numbers sort as strings, so "10" comes before "9".
    /// SortColumn must be a valid subitem index in both rows, or the SubItems indexer throws.
    /// </summary>
    public int Compare(object x, object y) 
    {
      int compareResult;
      ListViewItem listviewX, listviewY;

      // Cast the objects to be compared to ListViewItem objects
      listviewX = (ListViewItem)x;
      listviewY = (ListViewItem)y;
      // Compare the two items
          compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);
      // Calculate correct return value based on object comparison
      if (OrderOfSort == SortOrder.Ascending)
      {
        // Ascending sort is selected, return normal result of compare operation
        return compareResult;
      } 
      else if (OrderOfSort == SortOrder.Descending)
      {
        // Descending sort is selected, return negative result of compare operation
        return (-compareResult);
      }
      else
      {
        // Return '0' to indicate they are equal
        return 0;
      }
    }

    /// <summary>
    /// Gets or sets the number of the column to which to apply the sorting
    /// operation (Defaults to '0').
    /// </summary>
    public int SortColumn 
    {
      set 
      {
        ColumnToSort = value;
      }
      get 
      {
        return ColumnToSort;
      }
    }

    public SortOrder Order 
    {
      set 
      {
        OrderOfSort = value;
      }
      get
      {
        return OrderOfSort;
      }
    }

  }


}
