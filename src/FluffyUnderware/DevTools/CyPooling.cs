using UnityEngine;
using FluffyUnderware.DevTools.Extensions;

namespace FluffyUnderware.DevTools
{
	/// <summary>
	/// Interface for objects that can be handled by a pool
	/// </summary>
	public interface IPoolable
	{
		/// <summary>
		/// Called when the object is returned to a pool.
		/// </summary>
		void OnEnterPool();
		/// <summary>
		/// Should bring the object back to a reusable state before reuse.
		/// </summary>
		void Reset();
	}



	/// <summary>
	/// Interface for pools (used by PoolManager)
	/// </summary>
	public interface IPool
	{
		/// <summary>
		/// Number of objects the pool currently holds.
		/// </summary>
		int Count { get; }
		/// <summary>
		/// Clear
		/// </summary>
		void Reset();
		/// <summary>
		/// Frame update
		/// </summary>
		void Update();
	}
}
