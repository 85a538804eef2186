/*
 * Column sorter for the dive kit ListView, plugged in as its IComparer. Compare takes the text of
 * the chosen column from both rows. Column 2 is compared as a date and all others through a
 * CaseInsensitiveComparer, so "mask" and "MASK" tie. Ascending keeps the result, Descending
 * negates it, and None makes every pair equal.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	//This class is an implementation of the 'IComparer' interface.
	//The IComparer interface is used by the ListView for sorting items
	//added to the control.
    public class ListViewColumnKitSorter : IComparer
    {
		
		/// <summary>
		/// Index into each row's SubItems; it must be below the column count or Compare throws.
		/// </summary>
		private int ColumnToSort;
		private SortOrder OrderOfSort;
		private CaseInsensitiveComparer ObjectCompare;

		public ListViewColumnKitSorter()
		{
			// Initialize the CaseInsensitiveComparer object
			ColumnToSort = 0;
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
			if (ColumnToSort == 2)
			{
				// Converting to DateTime keeps "9/1/2004" from sorting after "10/1/2004" as it
				// would by text, where '9' is greater than '1'. Unparseable cells make
				// DateTime.Parse throw out of Compare.
				DateTime date_x = DateTime.Parse(listviewX.SubItems[ColumnToSort].Text);
				DateTime date_y = DateTime.Parse(listviewY.SubItems[ColumnToSort].Text);
				if (date_x < date_y) iCompareResult = -1; else if (date_x == date_y) iCompareResult = 0; else iCompareResult = 1; 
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
