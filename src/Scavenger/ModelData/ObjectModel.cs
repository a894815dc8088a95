/*
 * Base for simulation objects: it holds a name, a branch of the seeded random, a log list and
 * change and log events. Generate branches the random, builds a Markov name when a resource is
 * set, and then hooks the four tick methods to HexSpace events. OnDisable removes those hooks.
 * Messages pass upward: each object stores and re-emits them through LogEmit, so a subscriber's
 * Log receives its children's messages.
 */
using System;
using System.Collections.Generic;
using Scavenger.Tools;
using UnityEngine;

namespace Scavenger.ModelData{
	public class ObjectModel{
		public string name = "Unknown Object";
		public delegate void PropertyChangeHandler();
		public delegate void LogEmitHandler(ObjectModel by, string log, int importance);
		public event PropertyChangeHandler PropertyChange = delegate {};
		public event LogEmitHandler LogEmit = delegate {};
        public string prefabModel;
		public string prefabModelMaterial;

		public Random random;
        public string markovNamesResource=string.Empty;
		public string markovNamesName=string.Empty;
		public int markovNamesChunk=3;
		public int markovNamesMin=7;
		public int markovNamesMax=14;
        /// <summary>
        /// A nonzero value suppresses PropertyChange events.
        /// </summary>
        protected int _isCalculating = 0;

		public List<String> logs = new List<string>();

		/// <summary>
		/// Static, so all instances share one generator per markovNamesName key.
		/// </summary>
		protected static Dictionary<string, MarkovName> nameGenerators = new Dictionary<string, MarkovName>();

		public ObjectModel(){
		}
		public void OnEnable()
		{
            // If HexSpace.instance is null, nothing is subscribed and ticks never reach this
            // object.
            if(HexSpace.instance != null){
				HexSpace.instance.TickProduce+= TickProduce;
				HexSpace.instance.TickConsume+= TickConsume;
				HexSpace.instance.TickStart+= TickStart;
				HexSpace.instance.TickFinish+= TickFinish;
			}
		}
		public void OnDisable()
		{
            if(HexSpace.instance != null){
				HexSpace.instance.TickProduce-= TickProduce;
				HexSpace.instance.TickConsume-= TickConsume;
				HexSpace.instance.TickStart-= TickStart;
				HexSpace.instance.TickFinish-= TickFinish;
			}
		}
		public virtual void TickProduce(){
			
		}
		public virtual void TickConsume(){

		}
		public virtual void TickStart(){

		}
		public virtual void TickFinish(){

		}
        protected virtual void OnPropertyChange()
        {
            if(_isCalculating != 0) return; //Message is from calculation - ignore for now.
			PropertyChange();
        }
		/// <summary>
		/// The object's own random is branched before name generation, which gets a further
		/// sub-branch. markovNamesName defaults to the resource path and serves as the cache key.
		/// </summary>
		public virtual void Generate(Random random){
			this.random = random.Branch();
			if(markovNamesName == string.Empty) markovNamesName = markovNamesResource;
			if(markovNamesResource != string.Empty) GenerateName(this.random.Branch());
			OnEnable();
		}
		/// <summary>
		/// Own messages get a name prefix in tag markup. Forwarded messages lose one importance
		/// point per hop. Example: a villager logs at 1, the Inn it lives in receives 0, and the
		/// Inn's community receives -1.
		/// </summary>
		public virtual void Log(ObjectModel by, string message, int importance=1){
			if(by==this){
				message = "[00DDFF]"+name+"[-]: "+message;
			}else{
				importance--;
			}
			DoLogEmit(by, message, importance);
		}
		protected void DoLogEmit(ObjectModel by, string message, int importance=1){
			logs.Add(message);
			LogEmit(by, message, importance);
        }
		public virtual string GetLineDesc(){
			return name;
		}
		public virtual List<string> GetMarkovNames(){
			// Gives one entry per line of the text resource. If the resource is missing, the cast
			// yields null and reading .text throws.
			return new List<string>((Resources.Load(markovNamesResource) as TextAsset).text.Split('\n'));
		}
		/// <summary>
		/// The cache key ignores markovNamesChunk, so objects sharing a key share the first
		/// generator's chunk size.
		/// </summary>
		public virtual MarkovName GetNameGenerator(){
			if(!nameGenerators.ContainsKey(markovNamesName)){
				nameGenerators.Add(markovNamesName, new MarkovName(GetMarkovNames(), markovNamesChunk));
			}
			return nameGenerators[markovNamesName];
		}
		public virtual void GenerateName(Random random){
			// Both the seed and the length come from the given random, so the same branch gives
			// the same name.
			name = GetNameGenerator().GenerateName(random.Next(),random.Next(markovNamesMin,markovNamesMax));
		}
	}
}
