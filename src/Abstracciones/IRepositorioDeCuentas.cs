using Dalrazo.Filtros;

namespace Dalrazo.GesDoc.Api.Repositorios.Abstracciones;

/// <summary>
/// Repositorio de cuentas contables de gasto sobre los procedimientos del ERP Dalrazo.
/// </summary>
public interface IRepositorioDeCuentas
{
    IEnumerable<Cuenta> CuentasGasto(string p_rsocial_emp, Condicion p_filtros, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    Empresa RsocialEmpresa(string p_rsocial_emp);

    record Cuenta(string Cfcta_cod, string Cfcta_nom, string Tipbal_apig, string Tipbal_apig_des);

    record Empresa(string Empgrupo_cod, string Emp_cod, string Cif);
}
