/*
 * An empty class with no fields or methods, in the tactical namespace.
 */
namespace Scavenger.TacticalSystem{
    public class Action{
        
    }
}
