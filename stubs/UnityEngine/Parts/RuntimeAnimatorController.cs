// Stand-in for the Unity engine: RuntimeAnimatorController, read from a JSON controller description.
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal class Condition
        {
            public int hash;
            public bool value;
        }

        internal class Transition
        {
            public string to;
            public float exitTime;
            public List<Condition> conditions = new List<Condition>();
        }

        internal class State
        {
            public string name;
            public float length;
            public bool loop;
            public List<Transition> transitions = new List<Transition>();
        }

        // Parameter hash -> is a trigger.
        internal Dictionary<int, bool> parameters = new Dictionary<int, bool>();
        internal Dictionary<string, State> states = new Dictionary<string, State>();
        internal List<Transition> anyState = new List<Transition>();
        internal string defaultState;

        internal RuntimeAnimatorController()
        {
        }

        internal bool IsTrigger(int hash)
        {
            bool trigger;
            return parameters.TryGetValue(hash, out trigger) && trigger;
        }

        // Stand-in only: Resources.Load builds a controller from a .controller file with this.
        public static RuntimeAnimatorController FromJson(string json)
        {
            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            using (JsonDocument document = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                JsonElement root = document.RootElement;
                JsonElement part;
                if (root.TryGetProperty("parameters", out part))
                {
                    foreach (JsonProperty parameter in part.EnumerateObject())
                    {
                        controller.parameters[Animator.StringToHash(parameter.Name)] = parameter.Value.GetString() == "trigger";
                    }
                }
                if (root.TryGetProperty("states", out part))
                {
                    foreach (JsonProperty entry in part.EnumerateObject())
                    {
                        State state = new State();
                        state.name = entry.Name;
                        JsonElement value;
                        // A state without "length" lasts 1 second and one without "loop" does not
                        // loop. The first state listed is the default unless a "default" entry
                        // names another one.
                        state.length = entry.Value.TryGetProperty("length", out value) ? value.GetSingle() : 1f;
                        state.loop = entry.Value.TryGetProperty("loop", out value) && value.GetBoolean();
                        if (entry.Value.TryGetProperty("transitions", out value))
                        {
                            ReadTransitions(value, state.transitions);
                        }
                        controller.states[state.name] = state;
                        controller.defaultState = controller.defaultState ?? state.name;
                    }
                }
                if (root.TryGetProperty("any", out part))
                {
                    ReadTransitions(part, controller.anyState);
                }
                if (root.TryGetProperty("default", out part))
                {
                    controller.defaultState = part.GetString();
                }
            }
            List<Transition> all = new List<Transition>(controller.anyState);
            foreach (State state in controller.states.Values)
            {
                all.AddRange(state.transitions);
            }
            // Every transition target, whether from a state or from "any", must name a listed
            // state, or the whole load throws JsonException.
            foreach (Transition transition in all)
            {
                if (!controller.states.ContainsKey(transition.to))
                {
                    throw new JsonException("Animator controller: no state " + transition.to);
                }
            }
            return controller;
        }

        private static void ReadTransitions(JsonElement list, List<Transition> transitions)
        {
            foreach (JsonElement item in list.EnumerateArray())
            {
                Transition transition = new Transition();
                transition.to = item.GetProperty("to").GetString();
                JsonElement value;
                transition.exitTime = item.TryGetProperty("exitTime", out value) ? value.GetSingle() : 0f;
                if (item.TryGetProperty("if", out value))
                {
                    foreach (JsonElement pair in value.EnumerateArray())
                    {
                        Condition condition = new Condition();
                        condition.hash = Animator.StringToHash(pair[0].GetString());
                        // A condition written as ["name"] alone requires true, and ["name", false]
                        // requires false.
                        condition.value = pair.GetArrayLength() < 2 || pair[1].GetBoolean();
                        transition.conditions.Add(condition);
                    }
                }
                transitions.Add(transition);
            }
        }
    }
}
