CREATE TABLE IF NOT EXISTS pgs_controlleres (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    id_helper INTEGER,
    ip TEXT,
    mac TEXT,
    device_id INT,
    scan_ultrasonic INT,
    scan_screen INT,
    created_by TEXT,
    modified_by TEXT,
    creation_date DATETIME DEFAULT CURRENT_TIMESTAMP,
    modification_date DATETIME DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS pgs_controlleres_actions (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    device_id INT,
    mac TEXT,
    online INT,
    created_by TEXT,
    modified_by TEXT,
    creation_date DATETIME DEFAULT CURRENT_TIMESTAMP,
    modification_date DATETIME DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS pgs_screens (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    id_helper INTEGER,
    node_mac TEXT,
    code INT,
    online INT,
    lot_num INT,
    created_by TEXT,
    modified_by TEXT,
    creation_date DATETIME DEFAULT CURRENT_TIMESTAMP,
    modification_date DATETIME DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS pgs_screens_actions (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    screenId INT,
    online INT,
    created_by TEXT,
    modified_by TEXT,
    creation_date DATETIME DEFAULT CURRENT_TIMESTAMP,
    modification_date DATETIME DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS pgs_sensores (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    id_helper INTEGER,
    node_mac TEXT,
    line_no INT,
    code INT,
    online INT,
    state INT,
    is_private INT,
    created_by TEXT,
    modified_by TEXT,
    creation_date DATETIME DEFAULT CURRENT_TIMESTAMP,
    modification_date DATETIME DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS pgs_sensores_actions (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    ultra_id INT,
    online INT,
    state INT,
    created_by TEXT,
    modified_by TEXT,
    creation_date DATETIME DEFAULT CURRENT_TIMESTAMP,
    modification_date DATETIME DEFAULT CURRENT_TIMESTAMP
);
