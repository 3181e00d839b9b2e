// Stand-in of the Unity 4 engine (not Unity): the tests may read its plain state.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("BubbleGum.Tests")]
