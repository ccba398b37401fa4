/*
 * Creates a parser and calls its generic JSON parse with the interior shop config type, discarding
 * the result.
 */
using GalraLio.MyGym.Data;

public class ClassWithGenericCalls
{
	public ClassWithGenericCalls (  )
	{
	}

    public void ParserCalls()
    {
        var parser = new Parser();
        parser.ParseJson<InteriorShopConfig>("");
    }
}
