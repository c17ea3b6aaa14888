using PelriMex.Views;
using RalveVel.Clases;
using Xunit;

namespace PelriMex.Tests;

/// <summary>The rules and error paths that the jobs rest on.</summary>
public class Reglas : Prueba
{
    public Reglas(Servidor servidor) : base(servidor) { }

    [Theory]
    [InlineData("ana", "", false, "Usuario o contraseña vacios")]
    [InlineData("ana", "mala", false, "Usuario o contraseña incorrectos")]
    [InlineData("ana", "clave1", true, "Connection refused")]
    public void Iniciar_sesion_avisa_y_se_queda_en_el_login(string usuario, string clave, bool sinServidor, string aviso)
    {
        // A free port with nothing behind it makes the login call fail. The alert must carry the
        // "Connection refused" message.
        if (sinServidor) RalveVel.Clases.Settings.ServidorRemoto = $"http://127.0.0.1:{Servidor.PuertoLibre()}/API/";
        Entrar(usuario, clave);

        Assert.Contains(aviso, Assert.Single(alertas));
        Assert.IsType<Login>(Arriba);
    }

    [Theory]
    [InlineData("33333333P", "600000003", "432", "Por favor, introduzca un código de banco válido de 4 dígitos.")]
    [InlineData("", "600000003", "4321", "Por favor, introduzca un DNI válido.")]
    [InlineData("33333333P", "", "4321", "Por favor, introduzca un número de teléfono móvil válido.")]
    [InlineData("99999999R", "600000009", "9999", "Datos indicados no validos, cliente no reconocido")]
    [InlineData("33333333P", "600000003", "4321", "Datos indicados no validos, cliente no reconocido", "x/")] // the server answers 404
    public void Registrarse_avisa_y_se_queda_en_el_registro(string dni, string movil, string banco, string aviso, string rutaQueNoExiste = "")
    {
        // Changed before Abrir, so the registration page's call already goes to the unknown route.
        RalveVel.Clases.Settings.ServidorRemoto += rutaQueNoExiste;
        Abrir();
        Pulsar("¿No tiene cuenta?, Registrese");
        Escribir("edDNI", dni);
        Escribir("edMOVIL", movil);
        Escribir("edCOD_BANCO", banco);
        Pulsar("Registrarse");

        Assert.StartsWith(aviso, Assert.Single(alertas));
        Assert.IsType<RegistroCuenta>(Arriba);
    }

    [Theory]
    [InlineData("nueva", "otra")]
    [InlineData("", "")]
    [InlineData("nueva", "nueva", "x/")] // the server answers 404
    public void Cambiar_la_contrasena_rechaza_las_distintas_o_vacias_y_la_que_el_servidor_no_graba(string clave, string repetida, string rutaQueNoExiste = "")
    {
        Entrar("ana", "clave1");
        // Changed only after a good login, so only the password save meets the 404.
        Globales.Servidor += rutaQueNoExiste;
        Pulsar("datos.png");
        Escribir("edPASS1", clave);
        Escribir("edPASS2", repetida);
        Pulsar("Grabar Contraseña");

        Assert.Equal("Datos indicados no validos", Assert.Single(alertas));
        // Logging in again with the old password proves that nothing was saved.
        Entrar("ana", "clave1");
        Assert.IsType<MainPage>(Arriba);
    }

    [Theory]
    [InlineData("contadores.png", null, typeof(ListadoContadores))]
    [InlineData("contadores.png", "Ver lecturas", typeof(DetalleContadores))]
    [InlineData("facturas.png", null, typeof(ListadoFacturas))]
    [InlineData("facturas.png", "PDF", typeof(ListadoFacturas))]
    public void Sin_conexion_las_paginas_avisan_y_la_app_sigue(string icono, string boton, Type pagina)
    {
        Entrar("ana", "clave1");
        // For a button inside a page, the icon is tapped first while the server still answers.
        // Only the last tap then meets the address with nothing listening.
        if (boton != null) Pulsar(icono);
        Globales.Servidor = $"http://127.0.0.1:{Servidor.PuertoLibre()}/API/";
        Pulsar(boton ?? icono);

        Assert.Contains("Connection refused", Assert.Single(alertas));
        Assert.IsType(pagina, Arriba);
    }
}
