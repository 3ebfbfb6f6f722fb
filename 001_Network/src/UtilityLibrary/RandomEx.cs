using UnityEngine;
using System;

namespace UtilityLibrary 
{
public class RandomEx
{

        /// <summary>
        /// Shared static state for every caller in the game.
        /// </summary>
        static readonly float scale = 1000f;
        static System.Random random;
	}
}
