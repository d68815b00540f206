/*
 * Office COM tri-state flags, where true is -1 and false is 0, and toggle and mixed are negative.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
  [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoTriState")]
  public enum MsoTriState
  {
    msoTrue = -1,
    msoFalse = 0,
    msoCTrue = 1,
    msoTriStateToggle = -3,
    msoTriStateMixed = -2,
  }
}
