// Stand-in for Zenject's ZenjectException (the Zenject package is not available here).
using System;

namespace Zenject
{
    public class ZenjectException : Exception
    {
        public ZenjectException(string _message)
            : base(_message)
        {
        }
    }
}
