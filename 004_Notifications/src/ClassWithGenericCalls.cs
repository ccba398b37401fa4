/// <summary>
/// Has a single method that constructs a CSV Parser into a local variable.
/// </summary>
public class ClassWithGenericCalls {

    public ClassWithGenericCalls() {

    }


    public void ParserCalls() {
        GalraLio.MyGym.DataProcessing.CSV.Parser e = new GalraLio.MyGym.DataProcessing.CSV.Parser ();
    }
}
