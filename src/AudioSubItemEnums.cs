using UnityEngine;
using System;



	/// <summary>
	/// Implicit values run 0 to 8 in declaration order. Unity stores enum fields as integers, so
	/// inserting or reordering members changes the mode already chosen in the inspector for every
	/// saved component.
	/// </summary>
	public enum AudioPickSubItemMode
	{
		/// <summary>
		/// Disables picking anything from list.
		/// </summary>
		Disabled,
		
		/// <summary>
		/// Picks items randomly and without consideration of what it picked last time, as far 
		/// as it was applied per instance of AudioPicker component.
		/// </summary>
		Random,
		
		/// <summary>
		/// Picks items randomly and ensures no duplicates.
		/// </summary>
		RandomNotSameTwice,
		
		/// <summary>
		/// Picks items in the order that they are displayed in the inspector
		/// </summary>
		Sequence,
		
		/// <summary>
		/// Picks items in the order that they are displayed in the inspector, but starts at random location.
		/// </summary>
		SequenceWithRandomStart,
		
		/// <summary>
		/// Picks all items at once. Note: It is actually just picking first item, and linking the rest
		/// to it via Link property.
		/// </summary>
		AllSimultaneously,
		
		/// <summary>
		/// Picks two random items each time and plays them simultaneously.
		/// </summary>
		TwoSimultaneously,
		
		/// <summary>
		/// Plays a first item, then loops a rest of AudioClip's in the list.
		/// </summary>
		StartLoopSequenceWithFirst,
		
		/// <summary>
		/// Random items, but if it rolls even item, favors bigger values, if it rolls odd, favors smaller values.
		/// </summary>
		RandomNotSameTwiceOddsEvens
	}

	/// <summary>
	/// Clip is 0 and Item is 1; Clip is the default.
	/// </summary>
	public enum AudioSubItemType
	{
		Clip,
		Item
	}
