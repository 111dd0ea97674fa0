-- Datos de las pruebas: una empresa (grupo G1, empresa E1) con clientes, proveedores, cuentas y documentos.
INSERT INTO EMPRESA VALUES ('B00000001', 'G1', 'E1'), ('B00000002', 'G1', 'E2');
INSERT INTO RSOCIAL VALUES ('B00000001', 'Empresa Uno', 'Calle Mayor 1', '08001', 'Barcelona', 'Barcelona', 'España', 'G'),
    ('A11111111', 'Cliente Uno', 'Calle Sol 2', '28001', 'Madrid', 'Madrid', 'España', 'G'),
    ('A22222222', 'Proveedor Dos', 'Rua Lua 3', '1000', 'Lisboa', 'Lisboa', 'Portugal', 'R'),
    ('A33333333', 'Antiguo Tres', 'Calle Luna 4', '46001', 'Valencia', 'Valencia', 'España', NULL);
INSERT INTO DESCRIPCION VALUES ('GGESTADO', 'P', 'Pendiente'), ('USRNOM', 'ana', 'Ana'), ('CFIVALIBRO', 'L1', 'Libro de ventas'),
    ('CFIVACLASE', 'N', 'Nacional'), ('TIPBAL_APIG', 'GA', 'Gastos'), ('GGCLATIP', 'ZONA', 'Zona'), ('GGCLASIF', 'NORTE', 'Norte');
INSERT INTO GGCLIPR VALUES ('G1', 'E1', 'V', 1, 'Cliente Uno', 'A11111111', NULL), ('G1', 'E1', 'C', 2, 'Proveedor Dos', 'A22222222', NULL),
    ('G1', 'E1', 'V', 3, 'Antiguo Tres', 'A33333333', '2025-01-01');
INSERT INTO CFCTA (EMPGRUPO_COD, EMP_COD, CFCTA_COD, CFCTA_NOM, TIPO, RSOCIAL_COD, CFIVALIBRO_COD, CFIVACLASE_COD, APTESDIR_SN,
    NIVEL_CTA, CONTRAPARTIDA, F_BAJA, MONEDAS_COD, TIPBAL_APIG) VALUES
    ('G1', 'E1', '43', 'Clientes', NULL, NULL, NULL, NULL, 'N', 2, NULL, NULL, NULL, NULL),
    ('G1', 'E1', '430001', 'Cliente Uno', 'V', 'A11111111', 'L1', 'N', 'S', 6, '700000', NULL, '01', NULL),
    ('G1', 'E1', '400002', 'Proveedor Dos', 'C', 'A22222222', NULL, 'N', 'N', 6, '600000', NULL, '01', NULL),
    ('G1', 'E1', '400003', 'Proveedor Dos antigua', 'C', 'A22222222', NULL, 'N', 'N', 6, '600000', '2026-06-30', '01', NULL),
    ('G1', 'E1', '600000', 'Compras', 'G', NULL, NULL, NULL, 'N', 6, NULL, NULL, '01', 'GA'),
    ('G1', 'E1', '700000', 'Ventas', NULL, NULL, NULL, NULL, 'N', 6, NULL, NULL, '01', NULL),
    ('G1', 'E1', '472000', 'IVA soportado', NULL, NULL, NULL, NULL, 'N', 6, NULL, NULL, '01', NULL);
INSERT INTO CFIVATIMPU VALUES ('IVA21', 'IVA 21%', '472000');
INSERT INTO CFIVATIP VALUES ('G', 'General');
INSERT INTO CFCTA_IMPU VALUES ('G1', 'E1', '430001', 'IVA21', 'G'), ('G1', 'E1', '400002', 'IVA21', 'G');
INSERT INTO GGPEDCAB VALUES ('G1', 'E1', 'V', 'PV', 1, 'REF-P1', 'A11111111', 1, '2026-01-10', 'P', 'ana', '2026-01-10', 100, NULL),
    ('G1', 'E1', 'V', 'PV', 2, 'REF-P2', 'A11111111', 1, '2026-01-12', 'P', 'ana', '2026-01-12', 10, 'https://docs/p2'),
    ('G1', 'E1', 'C', 'PC', 1, 'REF-PC', 'A22222222', 2, '2026-01-11', 'P', 'ana', '2026-01-11', 50, NULL);
INSERT INTO GGALBCAB VALUES
    ('G1', 'E1', 'V', 'AV', 1, 'REF-A1', 'A11111111', 1, '2026-01-15', 'P', 'ana', '2026-01-15', 100, NULL, 'PV', 1, NULL, NULL),
    ('G1', 'E1', 'V', 'AV', 2, 'REF-A2', 'A11111111', 1, '2026-01-20', 'P', 'ana', '2026-01-20', 40, 'https://docs/a2', NULL, NULL, 'FV', 1),
    ('G1', 'E1', 'C', 'AC', 1, 'REF-C1', 'A22222222', 2, '2026-01-16', 'P', 'ana', '2026-01-16', 30, NULL, 'PC', 1, NULL, NULL),
    ('G1', 'E1', 'C', 'AC', 2, 'REF-C1', 'A22222222', 2, '2026-01-17', 'P', 'ana', '2026-01-17', 20, NULL, 'PC', 1, NULL, NULL);
INSERT INTO FACTURA (EMPGRUPO_COD, EMP_COD, TIPO, FACTUTIPO_COD, N_FACTURA, F_FACTURA, S_FACTURA, RSOCIAL_COD, GGCLIPR_COD,
    CFIVACLASE_COD, I_MONEXT, I_PDTMONEXT, MONEDAS_COD, I_MONEMP, I_PDTMONEMP, CFCTA_COD, CONTABILIZADA, FECHA_MOD, URL) VALUES
    ('G1', 'E1', 'V', 'FV', 1, '2026-01-31', 'S-1', 'A11111111', 1, 'N', 121, 121, '01', 121, 121, '430001', 'N', '2026-01-31', NULL),
    ('G1', 'E1', 'V', 'FV', 2, '2026-02-28', 'S-2', 'A11111111', 1, 'N', 50, 50, '01', 50, 50, '430001', 'N', '2026-02-28', 'https://docs/f2'),
    ('G1', 'E1', 'V', 'FV', 3, '2026-03-31', 'S-3', 'A11111111', 1, 'N', 10, 10, '01', 10, 10, '430001', 'S', '2026-03-31', NULL);
INSERT INTO FACTURA_IMPU VALUES ('G1', 'E1', 'V', 'FV', 1, 'IVA21', 'G', 100, 21, 21, 100, 21, NULL, NULL);
INSERT INTO GGCLASIF VALUES ('G1', 'E1', 'V', 1, 'ZONA', 'NORTE', 'N1');
INSERT INTO MONEDA VALUES ('EUR', '01'), ('USD', '02');
INSERT INTO PLANTILLA VALUES ('G1', 'E1', 'PL1');
INSERT INTO CFATODIARI VALUES ('G1', 'E1', 'D1', NULL), ('G1', 'E1', 'D2', '2026-03-31');
INSERT INTO INFORME VALUES ('G1', 'E1', 'V', 'FAC', 'FACTURA', '1', 'factura_ventas.rpt');
