using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Galretia.Logic.Features
{
	/// <summary>
	/// Handles mutable representation of indexed color image.
	/// </summary>
	public class IndexedColorMap
	{
		#region Constructors

		/// <summary>
		/// Prepares everything
		/// </summary>
		public IndexedColorMap()
		{
			// Input colours map to an index and each index maps to one output colour. Several
			// inputs may share an index after a merge, and indices are kept as 0..n-1 with no
			// gaps.
			DictInput2Index = new Dictionary<int, int>();
			DictIndex2Output = new Dictionary<int, int>();
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="map">map to copy</param>
		public IndexedColorMap(IndexedColorMap map)
		{
			// Copies the dictionaries, so changing the copy never changes the source. Keys and
			// values are ints, so nothing else is shared.
			DictInput2Index = new Dictionary<int, int>(map.DictInput2Index);
			DictIndex2Output = new Dictionary<int, int>(map.DictIndex2Output);
		}
		
		#endregion

		#region Dictionaries

		/// <summary>
		/// First dictionary: input value to Index.
		/// </summary>
		public Dictionary<int, int> DictInput2Index
		{
			get;
			set;
		}

		/// <summary>
		/// Second dictionary: Index to output value.
		/// </summary>
		public Dictionary<int, int> DictIndex2Output
		{
			get;
			set;
		}

		/// <summary>
		/// Returns visual palette for the map
		/// </summary>
		/// <returns></returns>
		public Dictionary<int, System.Drawing.Color> GetPalette()
		{
			Dictionary<int, System.Drawing.Color> p = new Dictionary<int, System.Drawing.Color>();
			foreach (int index in DictIndex2Output.Keys)
			{
				int val = DictIndex2Output[index];
				// Stored colours have alpha 0, so alpha is forced to 255 here for display.
				// Otherwise every palette entry would be fully transparent.
				System.Drawing.Color c = System.Drawing.Color.FromArgb(255, System.Drawing.Color.FromArgb(val));
				p.Add(index, c);
			}
			return p;
		}
		#endregion

		#region Utility methods
		/// <summary>
		/// Clones this map
		/// </summary>
		/// <returns>independant copy</returns>
		public IndexedColorMap Clone()
		{
			return new IndexedColorMap(this);
		}

		/// <summary>
		/// Compares against another map
		/// </summary>
		/// <param name="map">map to compare to</param>
		/// <returns>are maps equal in content?</returns>
		public bool Equals(IndexedColorMap map)
		{
			//compare dictionary 1
			{
				// Equality is by content in both dictionaries, ignoring insertion order. The
				// method does not override object.Equals, so hashing and collections are
				// unaffected.
				if (DictInput2Index.Keys.Count != map.DictInput2Index.Keys.Count)
				{
					return false;
				}
				foreach (int key in DictInput2Index.Keys)
				{
					if (!map.DictInput2Index.ContainsKey(key))
					{
						return false;
					}
					if (DictInput2Index[key] != map.DictInput2Index[key])
					{
						return false;
					}
				}
			}
			//compare dictionary 2
			{
				if (DictIndex2Output.Keys.Count != map.DictIndex2Output.Keys.Count)
				{
					return false;
				}
				foreach (int key in DictIndex2Output.Keys)
				{
					if (!map.DictIndex2Output.ContainsKey(key))
					{
						return false;
					}
					if (DictIndex2Output[key] != map.DictIndex2Output[key])
					{
						return false;
					}
				}
			}
			return true;
		}
		#endregion

		#region Dictionary manipulation

		/// <summary>
		/// Clears the list, emptying everything
		/// </summary>
		public void Clear()
		{
			DictInput2Index.Clear();
			DictIndex2Output.Clear();
		}

		/// <summary>
		/// Adds value to the map (at the end)
		/// </summary>
		/// <param name="color">value to add</param>
		/// <returns>false in case the color is already present</returns>
		public bool Add(System.Drawing.Color color)
		{
			// Alpha is dropped before the lookup. Two colours that differ only in alpha count as
			// the same input, and the second Add returns false.
			int inputEquivalent = RemoveAlpha(color).ToArgb();
			return Add(inputEquivalent);
		}

		/// <summary>
		/// Adds value to the map (add the end)
		/// </summary>
		/// <param name="value">value to add</param>
		/// <returns>false in case the value is already present</returns>
		public bool Add(int input)
		{
			if (DictInput2Index.ContainsKey(input))
			{
				return false;
			}
			// The index is appended after the highest one. That is only gap-free because every
			// mutating method ends with CompressIndices.
			int index = GetNextAvailableIndex();
			DictInput2Index.Add(input, index);
			DictIndex2Output.Add(index, input);
			CompressIndices();
			return true;
		}

		/// <summary>
		/// Removes output value and all its input values
		/// </summary>
		/// <param name="index">index to input and output values</param>
		/// <returns></returns>
		public bool Remove(int index)
		{
			if (!DictIndex2Output.ContainsKey(index))
			{
				return false;
			}
			DictIndex2Output.Remove(index);
			// The keys are copied into a list because removing entries while enumerating the live
			// key collection throws.
			List<int> removeInputs = new List<int>(DictInput2Index.Keys);
			foreach (int input in removeInputs)
			{
				if (DictInput2Index[input] == index)
				{
					DictInput2Index.Remove(input);
				}
			}
			// Removing an index leaves a gap. Compressing shifts every higher index down by one,
			// so indices held by callers become stale.
			CompressIndices();
			return true;
		}

		/// <summary>
		/// Merges output colors into one. The color is the mean of all the selected colors, and all input values are relinked to it.
		/// </summary>
		/// <param name="index">output color indices to merge</param>
		/// <returns>false in case any of the outputs is not found</returns>
		public bool Merge(ICollection<int> colIndeces)
		{
			//check that all colors are present
			foreach (int index in colIndeces)
			{
				// All indices are checked before any change, so a missing index leaves the map
				// untouched. An empty collection passes this check but then divides by zero in
				// GetMeanColor.
				if (!DictIndex2Output.ContainsKey(index))
				{
					return false;
				}
			}

			//get mean color
			int meanColor = GetMeanColor(colIndeces);
			//remove output colors
			foreach (int index in colIndeces)
			{
				DictIndex2Output.Remove(index);
			}
			//add new output color
			int newIndex = GetNextAvailableIndex();
			DictIndex2Output.Add(newIndex, meanColor);
			//merge input colors
			List<int> inputKeys = new List<int>(DictInput2Index.Keys);
			foreach (int key in inputKeys)
			{
				// With a new index equal to a merged old one, such as 3, inputs already relinked
				// to it still match and are reassigned to the same value, so the result is
				// unchanged.
				if (colIndeces.Contains(DictInput2Index[key]))
				{
					DictInput2Index[key] = newIndex;
				}
			}
			CompressIndices();
			return true;
		}

		/// <summary>
		/// Removes output value and then adds all its input values back one by one
		/// </summary>
		/// <param name="index">index to input and output values</param>
		/// <returns></returns>
		public bool Restore(int index)
		{
			//check that restore is needed
			if (!CanRestoreMerge(index) && !CanRestoreSetColor(index))
			{
				return false;
			}

			//remove
			List<int> inputKeys = GetInputKeys(index);
			Remove(index);
			//add back
			foreach (int inputKey in inputKeys)
			{
				// Each input comes back as its own entry at the end, with output equal to input.
				// The other indices shift down by one.
				Add(inputKey);
			}

			CompressIndices();
			return true;
		}

		/// <summary>
		/// Checks whether given row has been merged
		/// </summary>
		/// <param name="index">output color index to check</param>
		/// <returns></returns>
		public bool CanRestoreMerge(int index)
		{
			List<int> inputKeys = GetInputKeys(index);
			return inputKeys.Count > 1;
		}

		/// <summary>
		/// Checks whether given row has a color different that its mean input color
		/// </summary>
		/// <param name="index">output color index to check</param>
		/// <returns></returns>
		public bool CanRestoreSetColor(int index)
		{
			// This compares against the mean of the inputs, not the stored output. So a merged
			// group whose output is still that mean returns false here.
			return (GetMeanInputColor(index) != DictIndex2Output[index]);
		}

		/// <summary>
		/// Returns input keys mapped to given output value
		/// </summary>
		/// <param name="index">output value to look for</param>
		/// <returns>list of mapped input values</returns>
		private List<int> GetInputKeys(int index)
		{
			List<int> inputKeys = new List<int>();
			List<int> keys = new List <int>(DictInput2Index.Keys);
			foreach (int key in keys)
			{
				if (DictInput2Index[key] == index)
				{
					inputKeys.Add(key);
				}
			}
			return inputKeys;
		}

		/// <summary>
		/// Changes the output color
		/// </summary>
		/// <param name="index">index to modify</param>
		/// <param name="value">new value</param>
		/// <returns></returns>
		public bool SetColor(int index, System.Drawing.Color color)
		{
			if (!DictIndex2Output.ContainsKey(index))
			{
				return false;
			}
			int outputEquivalent = RemoveAlpha(color).ToArgb();
			DictIndex2Output[index] = outputEquivalent;
			return true;
		}
		#endregion

		#region Color manipulation

		/// <summary>
		/// Removes alpha from given color.
		/// NOTE: Setting alpha away from zero seems to have some problems, might cause us issues later, so the application ignores alpha for the time being...
		/// </summary>
		/// <param name="colorIn">input color</param>
		/// <returns>input color without alpha</returns>
		private static System.Drawing.Color RemoveAlpha(System.Drawing.Color colorIn)
		{
			// The alpha is set to 0, not 255, so ToArgb of stored colours keeps the top byte at
			// zero. Inputs, outputs and exported arrays all rely on this.
			System.Drawing.Color c = System.Drawing.Color.FromArgb(0, colorIn.R, colorIn.G, colorIn.B);
			return c;
		}
		
		/// <summary>
		/// Finds first available index in dictionary
		/// </summary>
		/// <returns></returns>
		private int GetNextAvailableIndex()
		{
			int maxIndex = 0;
			foreach (int index in DictIndex2Output.Keys)
			{
				// This returns the highest index plus one, not the lowest free slot. For keys
				// {0,2} it gives 3, and for an empty map it gives 0.
				maxIndex = Math.Max(maxIndex, index + 1); //since indices are compressed, this should be able to find the first available index
			}
			return maxIndex;
		}

		/// <summary>
		/// Returns mean input color for given output value
		/// </summary>
		/// <param name="index">out value</param>
		/// <returns>mean input color</returns>
		private int GetMeanInputColor(int index)
		{
			//initial sum
			int sumR = 0;
			int sumG = 0;
			int sumB = 0;
			//generate sum
			List<int> inputKeys = GetInputKeys(index);
			foreach (int inputKey in inputKeys)
			{
				System.Drawing.Color c = System.Drawing.Color.FromArgb(inputKey);
				sumR += c.R;
				sumG += c.G;
				sumB += c.B;
			}
			//determine mean
			sumR /= inputKeys.Count;
			sumG /= inputKeys.Count;
			sumB /= inputKeys.Count;
			//generate output
			System.Drawing.Color d = System.Drawing.Color.FromArgb(0, sumR, sumG, sumB);
			return d.ToArgb();
		}

		/// <summary>
		/// Returns mean color for stored indexed
		/// </summary>
		/// <param name="colIndices"></param>
		/// <returns></returns>
		private int GetMeanColor(ICollection<int> colIndices)
		{
			//input sum
			int sumR = 0;
			int sumG = 0;
			int sumB = 0;
			//generate sum
			foreach (int index in colIndices)
			{
				int color = DictIndex2Output[index];
				System.Drawing.Color c = System.Drawing.Color.FromArgb(color);
				sumR += c.R;
				sumG += c.G;
				sumB += c.B;
			}
			sumR /= colIndices.Count;
			sumG /= colIndices.Count;
			sumB /= colIndices.Count;
			System.Drawing.Color d = System.Drawing.Color.FromArgb(0, sumR, sumG, sumB);
			return d.ToArgb();
		}

		/// <summary>
		/// Compresses indices, starting at 0, without gaps in between
		/// </summary>
		public void CompressIndices()
		{
			//generate sorted list of keys
			List<int> sortedKeys = new List<int>();
			foreach (int key in DictIndex2Output.Keys)
			{
				sortedKeys.Add(key);
			}
			// Sorting keeps the relative order of the indices while closing the gaps: {0,2,5}
			// become {0,1,2}.
			sortedKeys.Sort();
			//generate dictionary with translation table for keys
			Dictionary<int, int> translationTable = new Dictionary<int,int>();
			for (int i = 0; i < sortedKeys.Count; i++)
			{
				translationTable.Add(sortedKeys[i], i);
			}
			//recompress keys of input dictionary
			{
				// The map is rebuilt from a copy because values cannot be rewritten while the
				// dictionary is enumerated. Every input must point at an existing output key, or
				// translationTable throws.
				Dictionary<int, int> inputCopy = new Dictionary<int, int>(DictInput2Index);
				DictInput2Index.Clear();
				foreach (int varKeys in inputCopy.Keys)
				{
					int oldIndex = inputCopy[varKeys];
					DictInput2Index.Add(varKeys, translationTable[oldIndex]);
				}
			}
			//recompress keys of output dictionary
			{
				Dictionary<int, int> outputCopy = new Dictionary<int, int>(DictIndex2Output);
				DictIndex2Output.Clear();
				foreach (int keyIndex in outputCopy.Keys)
				{
					DictIndex2Output.Add(translationTable[keyIndex], outputCopy[keyIndex]);
				}
			}
		}

		/// <summary>
		/// Restores all output color indices, adding them back one-by-one by the color difference.
		/// This leads to groupping of colors in the color dictionary.
		/// </summary>
		/// <param name="colorStart"></param>
		public void RestoreAndSortColors(System.Drawing.Color colorStart)
		{
			//remember keys in copy
			Dictionary<int, int> inputCopy = new Dictionary<int, int>(DictInput2Index);
			//clear input and output dictionaries
			Clear();
			//first color is colorStart
			System.Drawing.Color previousColor = colorStart;
			//loop while there is anything left
			while (inputCopy.Keys.Count > 0)
			{
				//search for color closest to the previous one
				System.Drawing.Color closestColor = colorStart;
				double closestDistance = Double.MaxValue;
				foreach (int key in inputCopy.Keys)
				{
					System.Drawing.Color currentColor = System.Drawing.Color.FromArgb(key);
					double currentDistance = Math.Sqrt(
						Math.Pow(currentColor.R - previousColor.R, 2.0) +
						Math.Pow(currentColor.G - previousColor.G, 2.0) +
						Math.Pow(currentColor.B - previousColor.B, 2.0)
						);
					if (currentDistance < closestDistance)
					{
						closestDistance = currentDistance;
						closestColor = currentColor;
					}
				}
				//add closest color
				Add(closestColor); //also compresses keys
				//remove key and save it as previous
				{
					// Alpha is removed again so the key matches the stored form. The loop only
					// ends because every input key already has alpha 0.
					int key = RemoveAlpha(closestColor).ToArgb();
					inputCopy.Remove(key);
					previousColor = closestColor;
				}
			}
		}
		#endregion

		#region Export methods
		/// <summary>
		/// Exports the map as two arrays for 'LutImage' external object
		/// </summary>
		/// <param name="arrInput">output input array</param>
		/// <param name="arrOutput">output output array</param>
		public void ToArrays(out object[] arrInput, out object[] arrOutput)
		{
			//data size
			int size = DictInput2Index.Keys.Count;
			//special case for empty image
			if (size <= 0)
			{
				// An empty map still exports one opaque-free white entry that maps to itself, so
				// the receiver never gets zero-length arrays.
				System.Drawing.Color c = System.Drawing.Color.FromArgb(0, 255, 255, 255);
				arrInput = new object[1];
				arrInput[0] = c.ToArgb();
				arrOutput = new object[1];
				arrOutput[0] = c.ToArgb();
				return;
			}
			//regular case
			arrInput = new object[size];
			arrOutput = new object[size];
			int i = 0;
			// Both arrays are filled in the same enumeration, so position i in each belongs to the
			// same input. The order follows the dictionary, not the index.
			foreach (int input in DictInput2Index.Keys)
			{
				//get index, we don't need any non-compressed indices at the moment
				int index = DictInput2Index[input];
				int output = DictIndex2Output[index];
				arrInput[i] = input;
				arrOutput[i] = output;
				i++;
			}
		}
		#endregion
	}
}
