/*
 * Supplies the ListView with a column-aware ordering for the kit history list. The owner sets
 * SortColumn and Order, then triggers a sort. Compare reads the text of that column from both
 * rows, treats column 0 as a date and every other column as case-insensitive text, and flips or
 * zeroes the result according to Order.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	//This class is an implementation of the 'IComparer' interface.
	//The IComparer interface is used by the ListView for sorting items
	//added to the control.
    public class ListViewColumnKitHistorySorter : IComparer
	{
		
		private int ColumnToSort;
		private SortOrder OrderOfSort;
		private CaseInsensitiveComparer ObjectCompare;

        public ListViewColumnKitHistorySorter()
		{
			// Initialize the CaseInsensitiveComparer object
			ColumnToSort = 0;
			// With SortOrder.None, Compare returns 0 for every pair, so no ordering is applied
			// until Order is set.
			OrderOfSort = SortOrder.None;
			ObjectCompare = new CaseInsensitiveComparer();
		}

		//Compares the two subitems and returns an integer that indicates their relationship.
		//-1 : If the first item preceds the second in a sort operation.
		//0 : If two items occur at the same place in a sort operation.
		//1 : If the first items follows the second in a sort operation.
		public int Compare(object x, object y)
		{
			int iCompareResult;
			ListViewItem listviewX, listviewY;

			// Cast the objects to be compared to ListViewItem objects
			listviewX = (ListViewItem)x;
			listviewY = (ListViewItem)y;

			//compare the two items
			if (ColumnToSort == 0)
			{
				// Parsed as dates so that, for example, "1/3/2004" sorts after "12/12/2003"; as
				// text it would come first, since '/' precedes '2'. DateTime.Parse uses the
				// current culture and throws on text it cannot read.
				DateTime date_x = DateTime.Parse(listviewX.SubItems[ColumnToSort].Text);
				DateTime date_y = DateTime.Parse(listviewY.SubItems[ColumnToSort].Text);
				if (date_x < date_y) iCompareResult = -1; 
				else if (date_x == date_y) iCompareResult = 0; 
				else iCompareResult = 1; 
			} 
			else
				iCompareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);

			//calculate correct return value based on object comparison
			if (OrderOfSort == SortOrder.Ascending)
				return iCompareResult;
			else if (OrderOfSort == SortOrder.Descending)
				//Need to reverse the order for Descending
				return (-iCompareResult);
			else
				//Return '0' to indicate they are equal
				return 0;	
		}


		//Gets or sets the number of the column to which to apply the sorting operation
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

		//Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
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
