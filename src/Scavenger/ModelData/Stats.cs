/*
 * A dictionary that the constructor fills with one zero entry per Stuffs value, so indexing any
 * kind finds a key. Reset and AddStats loop over a copied key array, so entries can be written
 * during the loop. The named properties read a single entry, but their setters add the assigned
 * value rather than replace it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Scavenger.ModelData{
    public class Stats : Dictionary<Stuffs, int>{
        public Stats(){
            foreach(Stuffs stuff in (Stuffs[]) Enum.GetValues(typeof(Stuffs))){
                Add(stuff, 0);
            }
        }

        public void Reset(){
            foreach(Stuffs stuff in Keys.ToArray()){
                this[stuff] = 0;
            }
        }
        /// <summary>
        /// Adds entry by entry, and stats must contain every key, as any constructed Stats does.
        /// Example: food 3 plus food 2 gives 5.
        /// </summary>
        public void AddStats(Stats stats){
            foreach(Stuffs stuff in Keys.ToArray()){
                this[stuff] += stats[stuff];
            }
        }

        /// <summary>
        /// Assigning adds: with food at 3, food = 5 leaves 8, and food += 2 also leaves 8.
        /// </summary>
        public int food{
            get{
                return this[Stuffs.Food];
            }
            set{
                this[Stuffs.Food]+= value;
            }
        }
        public int goods{
            get{
                return this[Stuffs.Goods];
            }
            set{
                this[Stuffs.Goods]+= value;
            }
        }
        public int wealth{
            get{
                return this[Stuffs.Wealth];
            }
            set{
                this[Stuffs.Wealth]+= value;
            }
        }
        public int happiness{
            get{
                return this[Stuffs.Happiness];
            }
            set{
                this[Stuffs.Happiness]+= value;
            }
        }
        public int health{
            get{
                return this[Stuffs.Health];
            }
            set{
                this[Stuffs.Health]+= value;
            }
        }
        public int strength{
            get{
                return this[Stuffs.Strength];
            }
            set{
                this[Stuffs.Strength]+= value;
            }
        }
        public int maxHealth{
            get{
                return this[Stuffs.MaxHealth];
            }
            set{
                this[Stuffs.MaxHealth]+= value;
            }
        }
    }
}
