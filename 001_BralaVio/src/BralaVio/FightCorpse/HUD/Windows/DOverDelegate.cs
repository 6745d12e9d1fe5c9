using UnityEngine;
namespace BralaVio.FightCorpse.HUD.Windows
{
	/// <summary>
	/// D over delegate.
	/// </summary>
	public class DOverDelegate
	{
		/// <summary>
		/// The instance.
		/// </summary> 
		private static DOverDelegate _instance = null;
		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static DOverDelegate Instance
		{
			get
			{
				if (_instance == null)
				{
					// Lazily created singleton holding one multicast callback list.
					_instance = new DOverDelegate();
				}
				return _instance;
			}
		}
		public delegate void DODelegate();
		
		/// <summary>
		/// The do delegate.
		/// </summary>
		private DODelegate _doDelegate;
		/// <summary>
		/// Add the specified fun.
		/// </summary>
		/// <param name="fun">Fun.</param>
		public void Add(DODelegate fun)
		{
			// Adding the same method twice makes Run call it twice, and it then needs two
			// removals.
			_doDelegate += fun;
		}
		/// <summary>
		/// Remove the specified fun.
		/// </summary>
		/// <param name="fun">Fun.</param>
		public void Remove(DODelegate fun)
		{
			_doDelegate -= fun;
		}
		
		/// <summary>
		/// Run this instance.
		/// </summary>
		public void Run()
		{
			
			// The list is null when nothing is registered.
			if (_doDelegate != null)
			{
				_doDelegate();
			}
		}
	}
}
