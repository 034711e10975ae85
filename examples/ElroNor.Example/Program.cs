// A caller of the library: adds two banks and a district, lists them back and looks up a bank
// that does not exist. Run it with the README's example command.
using System;
using CliBase;
using ElroNor;

class Program
{
    static void Main()
    {
        var user = new System_Users("example");
        NotifyEventHandler show = (sender, e, message) => Console.WriteLine("notify: " + message);

        var banco = new Banco(user);
        banco.Notify += show;
        banco.Insert("BCI", "Banco Comercial e de Investimentos", 1, 1);
        banco.Insert("MBIM", "Millennium BIM", 1, 1);
        Console.WriteLine("Banco.Lista():");
        foreach (Banco b in banco.Lista())
            Console.WriteLine("  " + b.BancoID + "  " + b.Nome + "  " + b.Codigo);

        const int provinciaID = 7;
        var distrito = new Distrito(user);
        distrito.Notify += show;
        distrito.Insert(provinciaID, "Dondo");
        Console.WriteLine("Distrito.Lista(" + provinciaID + "):");
        foreach (Distrito d in distrito.Lista(provinciaID))
            Console.WriteLine("  " + d.DistritoID + "  " + d.Dist);

        Banco missing = banco.Retrieve(424242);
        Console.WriteLine("Banco.Retrieve(424242): " + (missing == null ? "nothing came back" : missing.Nome));
    }
}
