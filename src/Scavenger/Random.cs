using System.Collections.Generic;
using System.Linq;

namespace Scavenger{
	/// <summary>
	/// A seeded random source; Branch gives an independent source seeded from this one.
	/// </summary>
	public class Random : System.Random{
		public Random(int seed) : base(seed){
		}
		public Random Branch(){
			return new Random(Next());
		}
		public T Pick<T>(IList<T> list){
			return list[Next(list.Count)];
		}
		public List<T> Shuffle<T>(IEnumerable<T> items){
			List<T> list = items.ToList();
			for(int i = list.Count - 1; i > 0; i--){
				int j = Next(i + 1);
				T swap = list[i];
				list[i] = list[j];
				list[j] = swap;
			}
			return list;
		}
		public float NextFloat(){
			return (float)NextDouble();
		}
		public float NextFloat(float min, float max){
			return min + NextFloat() * (max - min);
		}
	}
}
