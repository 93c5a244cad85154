/*
 * Holds a constant of 10000 and a static Background texture. It also declares the virtual
 * DoSomething and Write hooks, which subclasses may override.
 */
using Bridezo.Controls;
using Bridezo.Windows;
using Bridezo.UI;
using Bridezo.OpenGL;

namespace Testing
{
    public class Benchmarker
    {
        const int max = 10000;

        /// <summary>
        /// Static, so one texture is shared by every instance and is reachable without creating a
        /// Benchmarker.
        /// </summary>
        public static Bridezo.OpenGL.Texture Background;

        public void DoBenchmark()
        {

        }

        public void DoBenchmark3()
        {

        }
        public void DoBenchmark2()
        {

        }

        protected virtual void DoSomething()
        {
            
        }

        private void Prepare()
        {
        }
        protected virtual void Write(object value)
        {
        }
    }
}
