/*
 * Orders ListView rows of the dive list by the column in SortColumn. Column 0 compares the cell
 * text as integers, column 1 parses it as dates, and any other column compares the text ignoring
 * case. Order then keeps, negates or zeroes the result, so with the default SortOrder.None every
 * pair compares equal.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
  public class ListViewColumnDivesSorter : IComparer 
  {
    private int ColumnToSort;
    private SortOrder OrderOfSort;
    private CaseInsensitiveComparer ObjectCompare;

    public ListViewColumnDivesSorter()
    {
      ColumnToSort = 0;
      OrderOfSort = SortOrder.None;
      ObjectCompare = new CaseInsensitiveComparer();
    }
      
    public int Compare(object x, object y) 
    {
      int compareResult;
      ListViewItem listviewX, listviewY;

      // Cast the objects to be compared to ListViewItem objects
      listviewX = (ListViewItem)x;
      listviewY = (ListViewItem)y;

      // Special rule for column 0 - Dive Number
      if (ColumnToSort == 0)
      {
          try
          {
              int diveX = Int32.Parse(listviewX.SubItems[ColumnToSort].Text);
              int diveY = Int32.Parse(listviewY.SubItems[ColumnToSort].Text);

              // Numeric comparison puts dive 9 before dive 10, whereas text comparison would put
              // "10" first.
              if (diveX < diveY) compareResult = -1;
              else if (diveX == diveY) compareResult = 0;
              else compareResult = 1;
              
          }
          catch
          {
              // Text that does not parse as an integer makes the pair compare equal; for example,
              // "12" against "n/a" gives 0.
              compareResult = 0;
          }
      }
      else if (ColumnToSort == 1)
      {
          // DateTime.Parse reads the text with the current culture's date format, so "03/04/2010"
          // is March 4 under en-US but 3 April under en-GB.
          DateTime DiveDateX = DateTime.Parse(listviewX.SubItems[ColumnToSort].Text);
          DateTime DiveDateY = DateTime.Parse(listviewY.SubItems[ColumnToSort].Text);

          if (DiveDateX < DiveDateY) compareResult = -1;
          else if (DiveDateX == DiveDateY) compareResult = 0;
          else compareResult = 1;
      }
      else
      {
          // Compare the two items
          compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);
      }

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
