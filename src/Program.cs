/*
 * The entry point runs on an STA thread and hands start-up to ImageToLevelUtility.Initialize.
 */
using System;

namespace DrawGD.ImageToLevelAPI
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            ImageToLevelUtility.Initialize();
        }
    }
}
