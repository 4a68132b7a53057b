// Stand-in for the app's sign-in and sync server.
public static class Program
{
    public static void Main(string[] args)
    {
    }
}
