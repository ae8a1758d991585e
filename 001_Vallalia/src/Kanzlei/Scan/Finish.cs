/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace Vallalia.Kanzlei.Scan {

	public delegate void Finish(); 
}
