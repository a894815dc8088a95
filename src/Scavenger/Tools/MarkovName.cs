/*
 * Builds a character-level Markov model from sample names and generates new names from it. The
 * constructor trims and upper-cases each sample, keeps those at least order+1 characters long, and
 * maps every order-length substring to the characters that followed it. GenerateName seeds a
 * Random and starts from a random chunk of a random sample. It extends that chunk through
 * GetLetter until it reaches the sample's length or hits a chunk with no successor, then
 * title-cases each space-separated word, repeating until minLength is met.
 */
using System;
using System.Collections.Generic;

namespace Scavenger.Tools
{
    /// <summary>
    /// http://www.roguebasin.com/index.php?title=Markov_chain_generation_of_names
    /// </summary>
	public class MarkovName
	{
        /// <summary>
        /// Context length in characters; the constructor raises values below 1 to 1.
        /// </summary>
        private int order;

        private List<string> samples = new List<string>();

        /// <summary>
        /// Maps each order-length chunk to every character seen after it. Duplicates are kept, so
        /// GetLetter picks frequent successors proportionally more often.
        /// </summary>
        private Dictionary<string, List<char>> chains = new Dictionary<string, List<char>>();

        public MarkovName(List<string> sampleNames, int order)
		{
            if (order < 1)
            {
                order = 1;
            }

            this.order = order;

            foreach (var name in sampleNames)
            {
                var sample = name.Trim().ToUpper();
                // A shorter sample yields no chunk-plus-successor pair. Keeping only samples of
                // length order+1 or more also keeps GenerateName's random start-index range
                // non-empty.
                if (sample.Length < this.order + 1)
                {
                    continue;
                }
                samples.Add(sample);
            }

            foreach (var sample in samples)
            {
                // With order 2 and sample ANNA, i runs 0..1: AN records N and NN records A, while
                // the final chunk NA has no successor and is not recorded.
                for (var i = 0; i < (sample.Length - this.order); i++)
                {
                    var token = sample.Substring(i, this.order);
                    List<char> next = null;
                    if (chains.ContainsKey(token))
                    {
                        next = chains[token];
                    }
                    else
                    {
                        next = new List<char>();
                        chains[token] = next;
                    }
                    next.Add(sample[i + this.order]);
                }
            }
        }

        /// <summary>
        /// The same seed and the same samples give the same name. At least one sample must have
        /// been stored, because random.Next(0) returns 0 and samples[0] is then read.
        /// </summary>
        public string GenerateName(int seed, int minLength)
        {
            var random = new Random(seed);

            string name = string.Empty;

            //generate name
            do
            {
                //get random training sample
                var sampleIndex = random.Next(samples.Count);
                // The chosen sample's length caps how long the generated name can grow, so output
                // lengths follow the training data.
                var sample = samples[sampleIndex];
                var sampleLength = sample.Length;

                //get random chunk from chosen sample
                name = sample.Substring(random.Next(0, sample.Length - order), order);

                //generate chunks based on the chains generated from training samples
                while (name.Length < sampleLength)
                {
                    // Only the last order characters choose the next one; the start chunk
                    // guarantees that name is at least order long.
                    var lastChunk = name.Substring(name.Length - this.order, this.order);

                    char letter = this.GetLetter(random, lastChunk);
                    
                    // GetLetter returns '?' when the chunk never had a successor, which ends this
                    // name early.
                    if (letter != '?')
                    {
                        name += letter;
                    }
                    else
                    {
                        break;
                    }
                }

                // Samples are upper-case, so each word keeps an upper-case first letter while the
                // rest is lowered. Empty fragments from repeated spaces are dropped, so JOHN
                // SMITH becomes John Smith.
                if (name.Contains(" "))
                {
                    var fragments = name.Split(' ');
                    name = string.Empty;
                    for (var i = 0; i < fragments.Length; i++)
                    {
                        if (fragments[i] == string.Empty)
                        {
                            continue;
                        }

                        if (fragments[i].Length == 1)
                        {
                            fragments[i] = fragments[i].ToUpper();
                        }
                        else
                        {
                            fragments[i] = fragments[i].Substring(0, 1) + fragments[i].Substring(1).ToLower();
                        }

                        if (name != string.Empty)
                        {
                            name += " ";
                        }

                        name += fragments[i];
                    }
                }
                else
                {
                    name = name.Substring(0, 1) + name.Substring(1).ToLower();
                }
            }
            while (name.Length < minLength); //repeat if name is too short

            return name;
        }

        /// <summary>
        /// randomly get a letter from the given list of possible letters 
        /// </summary>
        private char GetLetter(Random random, string token)
        {
            // '?' is the no-successor marker that GenerateName checks for.
            if (!this.chains.ContainsKey(token))
            {
                return '?';
            }

            var letters = this.chains[token];
            var index = random.Next(letters.Count);
            return letters[index];
        }
    }
}
