using System;

/// <summary>
/// These helpers handle one-dimensional arrays only. ReDimPreserve returns a new array: shrinking
/// drops the tail, and growing fills the new slots with default values such as zero bytes.
/// RemoveElement shifts later items left inside the caller's array before copying it one shorter,
/// so the caller's array keeps its last item repeated. An empty array throws.
/// </summary>
public static class ArrayHelper
{
	/// <summary>
	/// Compares 2 Arrays to see if they are the same
	/// </summary>
	/// <param name="A">An Array</param>
	/// <param name="B">An Array</param>
	/// <returns>A Boolean value of True if they are the same, False otherwise</returns>
	public static bool AreEqual(object[] A, object[] B)
	{
		// Same size?
		if(A.Length != B.Length)
			return false;

		// Are corresponding items same
		for(int i=0; i<A.Length; i++)
		{
			// Items are compared by ToString, so 1 and "1" count as equal. A null item throws
			// NullReferenceException.
			if(A[i].ToString() != B[i].ToString())
				return false;
		}
	
		// They are the same
		return true;
	}

	/// <summary>
	/// Resizes an array while retaining its values
	/// </summary>
	/// <param name="inputArray">The original array</param>
	/// <param name="newSize">The new size of the array</param>
	/// <returns>The same array with a different size</returns>
	public static Array ReDimPreserve(Array inputArray, int newSize)
	{
		// Temp array of same type of input
		Array tempArray = (Array)Activator.CreateInstance(inputArray.GetType(),newSize);

		// Copy values from input to temp
		Array.Copy(inputArray, tempArray, Math.Min(inputArray.Length,tempArray.Length));

		// Return the resized array
		return tempArray;
	}

	/// <summary>
	/// Removes an element from an array
	/// </summary>
	/// <param name="inputArray">The array which has an item to be removed</param>
	/// <param name="elementIndex">The index of the item that is to be removed</param>
	/// <returns>The original array with one less element</returns>
	public static Array RemoveElement(Array inputArray, int elementIndex)
	{
		// Iterate through the original array
	      for (int i = elementIndex; i < inputArray.GetUpperBound(0); i++)
	      { 
			// Set the current element equal to the next element
		      inputArray.SetValue(inputArray.GetValue(i + 1), i);
	      }
	
		// Resize and return the input
	      return( ReDimPreserve(inputArray, inputArray.GetUpperBound(0)));  
	}
}
