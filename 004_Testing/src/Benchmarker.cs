using Bridezo.OpenGL;

namespace Testing
{
    public class Benchmarker
    {
        const int max = 10000;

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

        public static Bridezo.OpenGL.Texture Background;
    }
}
