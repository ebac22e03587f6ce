using System.Collections.Generic;
using Brimerel.MIP.Platform.Domain;
using Brimerel.MIP.Reader.Domain;

namespace Brimerel.MIP.Reader.MultiskanFC.Domain
{
    /// <summary>
    /// PreExecutionChecker class for Multiskan FC.
    /// </summary>
    public class PreExecutionChecker : ReaderPreExecutionChecker<ProtocolRules>
    {
        /// <summary>
        /// Executes the virtual check.
        /// </summary>
        /// <param name="engine">The engine.</param>
        /// <param name="session">The session.</param>
        /// <param name="rules">The rules.</param>
        /// <param name="checkPlateBeforeExecution">if set to <c>true</c> [check plate before execution].</param>
        /// <param name="information">The information.</param>
        /// <returns></returns>
        protected override bool Check( IExecutionEngine engine, Session session, ProtocolRules rules, bool checkPlateBeforeExecution, List<PreExecutionInformation> information )
        {
            // The protocol rules are checked against the connected instrument first; the base
            // checks run only if they pass, so a rule failure stops the check early.
            var returnValue = rules.PreExecutionValidate( engine.GetActualInstrument(), checkPlateBeforeExecution, information );

            if ( returnValue )
            {
                // Both checks write to the same information list, so entries from the rule check
                // come first.
                returnValue = base.Check( engine, session, rules, checkPlateBeforeExecution, information );
            }
            return returnValue;
        }
    }
}
